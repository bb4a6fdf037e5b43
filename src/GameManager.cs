/*
 * Keeps one persistent manager object that holds settings flags and per-level star flags for eight
 * worlds, loading and saving them through PlayerPrefs. Star arrays go through PlayerPrefsX as bool
 * arrays, and every other flag is stored as "True"/"False" text. Init is the entry point. On its
 * first call it starts an interstitial load and a coroutine that downloads a tagged text file and
 * stores its CHARTBOOST and ADMOB flags. On every call it reloads music, sound, stars, bonus and
 * ad flags from storage. Start picks a store link, and Update routes the Escape key to popups,
 * menu navigation or pause, depending on gameState.
 */
using UnityEngine;
using System.Collections;
using System;
 
/// <summary>
/// Start reads this to choose gameLink. Only IOS also changes the frame rate, and VODAFONE falls
/// through to the default case.
/// </summary>
public enum STORE
{
        IOS,
        SLIDEME,
        YANDEX,
        PLAY,
        SAMSUNG,
        TSTORE,
        OPERA,
        MOBANGO,
        AMAZON,
        VODAFONE
}
 
public class GameManager : MonoBehaviour
{
		public bool adFreeVersion;
		public STORE store;
        //Singelton
        public static GameManager _instance;
 
        public bool useMusic;
        public bool useSound;
 
        /// <summary>
        /// Persisted under the key "b_temp" by GetBonus and SetBonus.
        /// </summary>
        public bool bonus;
       
        //LevelDaten
        public int currentLevel;
        public int currentWorld;
 
        /// <summary>
        /// Holds one flag per level. GetStars and SetStars address these arrays by world index 0 to
        /// 7, with world1Stars at index 0. They stay null until GetAllStars runs, which Init does.
        /// </summary>
        public bool[] world1Stars; 
        public bool[] world2Stars;
        public bool[] world3Stars;
        public bool[] world4Stars;
        public bool[] world5Stars;
        public bool[] world6Stars;
        public bool[] world7Stars;
        public bool[] world8Stars;
 
        /// <summary>
        /// Static level counts. They are passed as the size argument when GetAllStars loads each
        /// array, and GetWorldLength returns them.
        /// </summary>
        public static int world1LevelNum = 15;
        public static int world2LevelNum = 15;
        public static int world3LevelNum = 15;
        public static int world4LevelNum = 15;
        public static int world5LevelNum = 15;
        public static int world6LevelNum = 15;
        public static int world7LevelNum = 15;
        public static int world8LevelNum = 15;
 
        public bool backToWorldMenu;
        public bool isBonusLevel;
 
        /// <summary>
        /// Update handles Escape only when this is MENU or GAME.
        /// </summary>
        public GameState gameState;
 
        /// <summary>
        /// Init overwrites this from the key "TestSettings" through GetAd, then forces it false
        /// when adFreeVersion is set.
        /// </summary>
        public bool useAds = true;
 
        /// <summary>
        /// Stays true until the end of the first Init. That limits the interstitial load, the
        /// settings download and the banner load to one run per instance.
        /// </summary>
        public bool firstStart = true;
 
        public bool DEBUGMODE = false;
 
        public float menuBlendTime = 0.25f;
 
        public static string RATELINK = "market://details?id=de.alderen.constructioncrew";
        public static string FACEBOOKLINK = "http://www.facebook.com";
        public string gameLink = "https://play.google.com/store/apps/details?id=de.alderen.constructioncrew";
 
		/// <summary>
		/// Init reloads these from PlayerPrefs, defaulting to true. The download finishes in a
		/// later frame, after those reads, so it only updates the fields and storage after Init has
		/// returned.
		/// </summary>
		public bool WWWUseAds = true;
		public bool WWWUseChartBoost = true;
		public bool WWWUseAdmob = true;
		public string url = "http://settings.example/ConstructionCrew/ConstructionCrewSettings.txt";

		/// <summary>
		/// The yield suspends the coroutine until the request completes, and then the body text is
		/// parsed. Init starts this by name, and only on its first call.
		/// </summary>
		IEnumerator GetWWWInfo()
		{
			WWW www = new WWW(url);     
			yield return www;
			LoadWWWInfo(www.text);
		}
		
		static string[] GetLines(string pTextAsset)
		{
			// "\r\n" is listed before "\n" so a CRLF pair splits as one separator.
			// StringSplitOptions.None keeps blank lines as empty strings.
			return pTextAsset.Split(new string[]{"\r\n", "\n"}, StringSplitOptions.None);
		}
		
		/// <summary>
		/// Returns the text after the tag on the first line that contains it, or an empty string if
		/// no line does. Contains tests the bare tag, without brackets. Example: the line
		/// "[ADMOB]false" with the tag "ADMOB" gives "false".
		/// </summary>
		static string GetValue(string[] pLines, string pTag)
		{
			string result = string.Empty;
			for(int i = 0; i<pLines.Length; i++)
			{
				if(pLines[i].Contains(pTag))
				{
					result = GetTag(pLines[i],pTag);
					return result;
				}
			}
			return result;
		}
		
		static string GetTag(string pLine, string pTag)
		{
			// Splits around the bracketed tag and returns only the segment after its first
			// occurrence. Example: "x[CHARTBOOST]true" gives "true".
			string[] tagLine = pLine.Split(new string[]{"[" + pTag + "]"}, StringSplitOptions.None);
			return tagLine[1];
		}
		
		void LoadWWWInfo(string pText)
		{
			string[] lines = GetLines(pText);//get every single line
			
			// The download supplies only these two tags.
			string WWWChartBoostTile = GetValue(lines,"CHARTBOOST");
			string WWWAdmobTile = GetValue(lines,"ADMOB");
			
			//parse the string to bool
			WWWUseChartBoost = bool.Parse(WWWChartBoostTile);
			WWWUseAdmob = bool.Parse(WWWAdmobTile);

			// Going through the setters stores the values in both the fields and PlayerPrefs, so
			// later GetWWWAdmob and GetWWWChartBoost calls read the downloaded values.
			SetWWWAdmob(WWWUseAdmob);
			SetWWWChartBoost(WWWUseChartBoost);
			
			Debug.Log("WWWUseChartBoost: "+WWWUseChartBoost);
			Debug.Log("WWWUseAdmob: "+WWWUseAdmob);
		}
		
		public void GetWWWAdmob()
		{
			// bool.Parse reads the stored "True"/"False" text without regard to case. It falls
			// back to "true" when the key is absent.
			WWWUseAdmob = bool.Parse(PlayerPrefs.GetString("WWWUseAdmob","true"));
		}
		
		public void SetWWWAdmob(bool pUseAdmob)
		{
			WWWUseAdmob = pUseAdmob;
			PlayerPrefs.SetString("WWWUseAdmob", pUseAdmob.ToString());
		}
		
		public void GetWWWChartBoost()
		{
			WWWUseChartBoost = bool.Parse(PlayerPrefs.GetString("WWWUseChartBoost","true"));
		}
		
		public void SetWWWChartBoost(bool pUseChartBoost)
		{
			WWWUseChartBoost = pUseChartBoost;
			PlayerPrefs.SetString("WWWUseChartBoost", pUseChartBoost.ToString());
		}

        //getter setter
        public static GameManager Instance
        {
        	// GameObject.Find looks up the exact name on every access and finds only active
        	// objects. When none is found, it creates a new object, whose AddComponent also runs
        	// Awake.
        	get {
                GameObject o = GameObject.Find("000_GameManager");
                if (o == null)
                {
                      o = new GameObject("000_GameManager");
                      _instance = o.AddComponent<GameManager>();
                }
                else
                {
                     _instance = o.GetComponent<GameManager>(); 
                }
                return _instance;
            }
        }
		
		//getter setter
		public void GetAllStars()
		{
			world1Stars = PlayerPrefsX.GetBoolArray("World1Stars",false,world1LevelNum);
			world2Stars = PlayerPrefsX.GetBoolArray("World2Stars",false,world2LevelNum);
			world3Stars = PlayerPrefsX.GetBoolArray("World3Stars",false,world3LevelNum);
			world4Stars = PlayerPrefsX.GetBoolArray("World4Stars",false,world4LevelNum);
			world5Stars = PlayerPrefsX.GetBoolArray("World5Stars",false,world5LevelNum);
			world6Stars = PlayerPrefsX.GetBoolArray("World6NewStars",false,world6LevelNum);
			world7Stars = PlayerPrefsX.GetBoolArray("World7Stars",false,world7LevelNum);
			world8Stars = PlayerPrefsX.GetBoolArray("World8Stars",false,world8LevelNum);
		}

		//getter setter
		public void SetAllStars()
		{
			PlayerPrefsX.SetBoolArray("World1Stars",world1Stars); 
			PlayerPrefsX.SetBoolArray("World2Stars",world2Stars);
			PlayerPrefsX.SetBoolArray("World3Stars",world3Stars);
			PlayerPrefsX.SetBoolArray("World4Stars",world4Stars);
			PlayerPrefsX.SetBoolArray("World5Stars",world5Stars);
			PlayerPrefsX.SetBoolArray("World6NewStars",world6Stars);
			PlayerPrefsX.SetBoolArray("World7Stars",world7Stars);
			PlayerPrefsX.SetBoolArray("World8Stars",world8Stars);
		}
		
		/// <summary>
		/// Counts the true flags in levels 0 to length-1. An unknown world has length 0 and gives
		/// 0. Example: world 2 with flags set only at levels 0 and 3 gives 2.
		/// </summary>
		public int GetStarsInWorld(int pWorld)
		{
				int starNum = 0;
				for(int i = 0; i < GetWorldLength(pWorld); i++)
				{
					if(GetStars(pWorld,i))
					{
							starNum++;
					}
				}
				return starNum;
		}
		
		/// <summary>
		/// Maps world index 0 to 7 onto the level counts. Any other index returns 0.
		/// </summary>
		public int GetWorldLength(int pWorld)
		{
				int length = 0;
				switch(pWorld)
				{
				case 0:
					length = world1LevelNum;
					break;
				case 1:
					length = world2LevelNum;
					break;
				case 2:
					length = world3LevelNum;
					break;
				case 3:
					length = world4LevelNum;
					break;
				case 4:
					length = world5LevelNum;
					break;
				case 5:
					length = world6LevelNum;
					break;
				case 6:
					length = world7LevelNum;
					break;
				case 7:
					length = world8LevelNum;
					break;
				default:
					break;
				}
				return length;
		}

		
		//getter setter
		public bool GetStars(int pWorld, int pLevel)
		{
			// pLevel must lie within the chosen array. An unknown world index returns false.
			switch(pWorld)
			{
			case 0:
				return world1Stars[pLevel];
			case 1:
				return world2Stars[pLevel];
			case 2:
				return world3Stars[pLevel];
			case 3:
				return world4Stars[pLevel];
			case 4:
				return world5Stars[pLevel];
			case 5:
				return world6Stars[pLevel];
			case 6:
				return world7Stars[pLevel];
			case 7:
				return world8Stars[pLevel];
			default:
				break;
			}
			return false;
		}
		
		//getter setter
		public void SetStars(int pWorld, int pLevel, bool pStars)
		{
			// An unknown world index changes no flag, but all arrays are still saved afterwards.
			switch(pWorld)
			{
			case 0:
				world1Stars[pLevel] = pStars;
				break;
			case 1:
				world2Stars[pLevel] = pStars;
				break;
			case 2:
				world3Stars[pLevel] = pStars;
				break;
			case 3:
				world4Stars[pLevel] = pStars;
				break;
			case 4:
				world5Stars[pLevel] = pStars;
				break;
			case 5:
				world6Stars[pLevel] = pStars;
				break;
			case 6:
				world7Stars[pLevel] = pStars;
				break;
			case 7:
				world8Stars[pLevel] = pStars;
				break;
			default:
				break;
			}
			SetAllStars();
		}

        #region PlayerPrefs

    /// <summary>
    /// Each Get here reads a "True"/"False" string with a default, and each Set writes the field
    /// and its key together. Music, sound and ads default to on, and bonus defaults to off.
    /// </summary>
    public void GetSound()
    {
        useSound = bool.Parse(PlayerPrefs.GetString("Sound", "true"));
    }

    public void SetSound(bool pSound)
    {
        useSound = pSound;
        PlayerPrefs.SetString("Sound", pSound.ToString());
    }

    public void GetBonus()
    {
        bonus = bool.Parse(PlayerPrefs.GetString("b_temp", "false"));
    }

    public void SetBonus(bool pBonus)
    {
        bonus = pBonus;
        PlayerPrefs.SetString("b_temp", bonus.ToString());
    }

    public void GetMusic()
    {
        useMusic = bool.Parse(PlayerPrefs.GetString("Music", "true"));
    }

    public void SetMusic(bool pMusic)
    {
        useMusic = pMusic;
        PlayerPrefs.SetString("Music", pMusic.ToString());
    }

    public void GetAd()
    {
        useAds = bool.Parse(PlayerPrefs.GetString("TestSettings", "true"));
    }

    public void SetAd(bool pSound)
    {
        useAds = pSound;
        PlayerPrefs.SetString("TestSettings", pSound.ToString());
    }
    #endregion

    //removes ad and set variable
    public void RemoveAds()
    {
        // Hides the banner now and stores useAds as false. Later Init calls then read false
        // through GetAd and skip the banner load.
        AdmobAd.Instance().HideBannerAd();
        this.SetAd(false);
    }
        
        /// <summary>
        /// Init can be called repeatedly, and later calls only reload stored values. The loads run
        /// before the DEBUGMODE and adFreeVersion checks so those overrides take effect last.
        /// </summary>
        public void Init()
        {
              // Runs on every Init call, outside the firstStart check.
              MG.Utils.Singleton<MoreGamers>.Instance.banner(MG.Enums.BannerSize.BIG);
			  
				//just init all of this functions ones
				if(firstStart)
				{
             	 	 ChartboostAd.Instance().LoadInterstitialAd(true);
					 StartCoroutine("GetWWWInfo");
				}
              
              GetMusic();
              GetSound();

              GetAllStars();
              GetBonus();

              GetAd();
			  
			  GetWWWAdmob();
			  GetWWWChartBoost();
              
              // DEBUGMODE defaults to false. TestStars wipes every stored preference, including
              // sound, music, ad and remote flags. It then sets all stars in memory only, after
              // this call has already loaded the other fields.
              if(this.DEBUGMODE)
              {
                  TestStars();
              }

              if (adFreeVersion)
              {
                  // Changes only the field. The stored "TestSettings" value stays as it was.
                  useAds = false;
              }

              //load the admob banner
              if(useAds)
              {
                  // Loads the banner only on the first Init, so later calls do not load it again.
                  if (firstStart)
                  {
                        AdmobAd.Instance().LoadBannerAd(AdmobAd.BannerAdType.Universal_SmartBanner, AdmobAd.AdLayout.Top_Right, false);
                  }
              }

              firstStart = false;
        }

        /// <summary>
        /// Requires the arrays loaded by GetAllStars. Each loop uses its array's own length, not
        /// the static level counts.
        /// </summary>
        private void TestStars()
        {
            PlayerPrefs.DeleteAll();

            for(int i = 0; i < world1Stars.Length; i++)
            {
                world1Stars[i] = true;
            }


            for (int i = 0; i < world2Stars.Length; i++)
            {
                world2Stars[i] = true;
            }


            for (int i = 0; i < world3Stars.Length; i++)
            {
                world3Stars[i] = true;
            }


            for (int i = 0; i < world4Stars.Length; i++)
            {
                world4Stars[i] = true;
            }


            for (int i = 0; i < world5Stars.Length; i++)
            {
                world5Stars[i] = true;
            }

            for (int i = 0; i < world6Stars.Length; i++)
            {
                world6Stars[i] = true;
            }


            for (int i = 0; i < world7Stars.Length; i++)
            {
                world7Stars[i] = true;
            }

            for (int i = 0; i < world8Stars.Length; i++)
            {
                world8Stars[i] = true;
            }

        }
        
        /// <summary>
        /// Unity calls this before Start, and for an AddComponent-created instance, during the
        /// AddComponent call.
        /// </summary>
        public void Awake()
        {
            DontDestroyOnLoad(this);//if u want 1 instance in the game
 
            // Together with DontDestroyOnLoad, this keeps only the component held in _instance and
            // removes the whole object of any other. The first one, whose Awake may run before the
            // Instance getter assigns it, becomes _instance.
            if (_instance == null) _instance = this;
            if (_instance != this) //if u want 1 instance in the game
            {
                Destroy(this.gameObject);
            }
        }
        
        // Use this for initialization
        void Start ()
        {
        	// Runs once per instance after Awake. The PLAY case repeats the field's initial link,
        	// and IOS also caps the frame rate at 60.
        	switch(store)
        	{
	        	case STORE.PLAY:
	        		gameLink = "https://play.google.com/store/apps/details?id=de.alderen.constructioncrew";
	        	break;
	        	
	        	case STORE.YANDEX:
	        		gameLink = "http://www.alderen.de/games/construction-crew/";
	        	break;
	        	
	        	case STORE.SLIDEME:
	        		gameLink = "http://slideme.org/application/construction-crew";
	        	break;

	        	case STORE.SAMSUNG:
	        		gameLink = "http://www.alderen.de/games/construction-crew/";
	        	break;
	        	
	        	case STORE.TSTORE:
	        		gameLink = "http://www.alderen.de/games/construction-crew/";
	        	break;
	        	
	        	case STORE.IOS:
	        		Application.targetFrameRate = 60;
	        		gameLink = "http://www.alderen.de/games/construction-crew/";
	        	break;
	        	
	        	case STORE.OPERA:
	        		gameLink = "http://www.alderen.de/games/construction-crew/";
	        	break;

				case STORE.MOBANGO:
	        		gameLink = "http://www.alderen.de/games/construction-crew/";
	        	break;
				
				case STORE.AMAZON:
	        		gameLink = "http://www.alderen.de/games/construction-crew/";
				break;
				
				default:
	        		gameLink = "http://www.alderen.de/games/construction-crew/";
	        	break;
        	}
        }
        
        // Update is called once per frame
        void Update () 
        {
            // Plays a click when sound is on, then acts by state. Any state other than MENU and
            // GAME does nothing more.
            if(Input.GetKeyDown(KeyCode.Escape))
            { 
            	if(GameManager.Instance.useSound)
            	{
                	SoundManager.Instance().PlayAudio("Click"); 
            	}
            	
                switch (gameState)
                {
                    case GameState.MENU:
                        switch (MainMenu.Instance().menuState)
                        {
                            case MainMenu.MenuState.MAINMENU:
                                // On the main menu, Back opens the quit popup when none is shown
                                // and closes whatever popup is open otherwise.
                                switch (PopUpManager.Instance().popUpState)
                                {
                                    case PopUpManager.PopUpState.NONE:
                                        PopUpManager.Instance().SetPopUp(PopUpManager.PopUpTypes.QUIT);
                                        break;
                                    
                                    default:
                                        PopUpManager.Instance().SetPopUp(PopUpManager.PopUpTypes.NONE);
                                        break;
                                }
                                break;
                            // From the world menu, Back goes to the main menu, and from the level
                            // menu it goes to the world menu.
                            case MainMenu.MenuState.WORLDMENU:
                                MainMenu.Instance().SetMainMenu();
                                break;
                            case MainMenu.MenuState.LEVELMENU:
                                MainMenu.Instance().SetWorldMenu();
                                break;
                            default:
                                break;
                        }
                        break;

                    case GameState.GAME:
                        // Back toggles pause. Level states other than PAUSE and RUNNING ignore it.
                        if(CCLevelController.Instance().levelState == LevelState.PAUSE)
                        {
                            CCLevelController.Instance().MakePause(false);
                        }
                        else
                        {
                            if (CCLevelController.Instance().levelState == LevelState.RUNNING)
                            {
                                CCLevelController.Instance().MakePause(true);
                            }
                        }
                        break;
                        
                }
            }
        }
 
        /// <summary>
        /// Update's Escape handling covers only MENU and GAME. DEAD, FINSHED and PAUSE get only the
        /// click sound.
        /// </summary>
        public enum GameState
        {
            MENU,
            GAME,
            DEAD,
            FINSHED,
            PAUSE
        }
}
