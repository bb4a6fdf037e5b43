// Stand-in for the MoreGamers cross-promotion SDK (MG.Utils.Singleton, MG.Enums.BannerSize, MoreGamers): a service, not rebuilt; it logs each request and shows nothing.
using UnityEngine;

namespace MG.Utils
{
    public class Singleton<T> where T : new()
    {
        public static T Instance { get; } = new T();
    }
}

namespace MG.Enums
{
    public enum BannerSize { BIG }
}

public class MoreGamers
{
    public void banner(MG.Enums.BannerSize size) { Debug.Log("promo: moregamers banner " + size + " requested"); }
}
