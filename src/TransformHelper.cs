using UnityEngine;

/// <summary>
/// When set, the camera follows myTransform instead of the object carrying this helper.
/// </summary>
public class TransformHelper : MonoBehaviour
{
	public Transform myTransform;
}
