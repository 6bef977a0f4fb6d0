/*
 * Runs a three-cube shell game in a Unity scene. Awake loads the saved player through Global, lays
 * out buttons for the screen's aspect, places the cubes, and starts banners and score requests;
 * Update then turns single taps into actions, chosen by the name of the collider a ray hits. Money
 * moves only between Global.Balance and Global.BET, and after each tap that hits a collider while
 * waiting, the chip stack showing the bet is rebuilt and any chip buttons the balance can't cover
 * are hidden. A round is a chain of iTween callbacks sent to the object named Stol: the PP lift
 * shows Sharik under Cube2, then Play and StopCur alternate, each Play turning two cubes 180
 * degrees about a pivot, until TotalRotate runs out. GameMode gates what Update does, StopUpdate
 * switches Update off while a shuffle is starting, and FadeIO swaps which of four screen roots
 * sits at x 0 behind a fade.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveCube : MonoBehaviour
{
    public GameObject Sharik;
    public GUITexture PadeIO;
    public GUITexture PadeIO2;
    /// <summary>
    /// Update acts only on RollCountry, RollTop and WaitingTouch. While any other value is set
    /// (FadeInOut, UpNaperstok, StartingPlay, StartRotate), taps are ignored until a callback or
    /// FadeIO sets WaitingTouch again.
    /// </summary>
    public GameRegim GameMode;
    /// <summary>
    /// While true, Update does nothing at all, the save checks included. The Play and RePlay taps
    /// set it, and only the last StopCur of a shuffle clears it.
    /// </summary>
    public bool StopUpdate = false;
    /// <summary>
    /// Set when a shuffle starts, so the final StopCur slides in Replay22 and X22 once and then
    /// clears it.
    /// </summary>
    public bool ShowDopButton = false;
    public GameObject MobClick1;
    public GameObject MobClick2;
    public GameObject MobClick3;
    public exSprite AddSprite;
    public exSprite TopSprite; 
    public exSprite PlaySprite; 
    public exSprite ExitSprite;
    public exSprite NewSprite; 
    public exSprite PlaySprite2; 
    public exSprite ExitSprite2;
    public exSprite Replay;
    public exSprite X2;
    public bool RecordShow = false;
    public exSprite YourCountry;
    public exAtlas atlas;
    public GameObject[] Flags;
    public Camera RecCam;
    public Camera TextCam;
    public Camera MainCam;
    public Camera HelpCam;
    public Camera CountryCam;
    public GameObject CountryList2;
    public GameObject Left;
    public GameObject Rigth;
    public GameObject Centre;
    /// <summary>
    /// True from the start of a shuffle until a guess, a Play refund, Exit, EXIT2, Top or NewGame.
    /// While true, chip taps and Chancel Bet are ignored and the n1, n2 and n3 guesses are
    /// accepted.
    /// </summary>
    bool WasRound = false;
    public exSpriteFont SprNick;
    /// <summary>
    /// This frame's scroll step for the country list, already clamped so the list stays between y
    /// 80 and 11000.
    /// </summary>
    float dY2;
    public GameObject Cube1;
    public GameObject Cube2;
    public GameObject Cube3;
    /// <summary>
    /// True while a touch on the country list is being tracked. The first frame of a touch only
    /// records start points and does not move the list; Ended resets it.
    /// </summary>
    public bool CRoll = false;
    public GameObject HelpScreen;
    public GameObject StolGame;
    public GameObject StolExit;
    public GameObject StolTop;
    public GameObject StolTopAndName;
    public GameObject Country;
    public GameObject CountryPage;
    /// <summary>
    /// Current fade alpha in FadeIO. It climbs to just past 0.5 and then falls back to 0 or
    /// slightly below.
    /// </summary>
    public float alfa = 0f;
    public GameObject f_1;
    public GameObject f_5;
    public GameObject f_10;
    public GameObject f_50;
    public GameObject f_100;
    public GameObject f_500;
    public GameObject f_1000;
    public GameObject f_10000;
    /// <summary>
    /// Seconds each 178-degree iTween turn takes, set by GetTime from the bet and balance. A
    /// smaller value gives a faster shuffle.
    /// </summary>
    public float time = 1.0F;
    /// <summary>
    /// The cube the lift chains move; EndUpAndDown compares its name with "n2".
    /// </summary>
    public GameObject nap;
    public float rUgol = 0;
    /// <summary>
    /// Swaps left in a shuffle. Play decrements it once per swap and StopCur starts another swap
    /// while it is still positive, so setting it to 35 gives exactly 35 swaps.
    /// </summary>
    public int TotalRotate = 0;
    /// <summary>
    /// Selects the swapped pair: 1 turns the left and centre cubes about Left, 2 turns the centre
    /// and right cubes about Rigth, 3 turns the left and right cubes about Centre. Play never
    /// repeats the previous value.
    /// </summary>
    public int path = 0;
    public int LastPath = 0;
    public int UD = 0;
    private int LastBet;
    public GameObject St1;
    public GameObject St5;
    public GameObject St10;
    public GameObject St50;
    public GameObject St100;
    public GameObject St500;
    public GameObject St1000;
    public GameObject St10000;
    /// <summary>
    /// One generator for the whole component, seeded from the clock when the component is created;
    /// it picks path and Orient.
    /// </summary>
    public System.Random rnd = new System.Random((int)DateTime.Now.Ticks);
    /// <summary>
    /// Pivot that currently carries the two moving cubes; StopCur snaps its y angle to a multiple
    /// of 180.
    /// </summary>
    public GameObject ElRotate;
    public string HEXAGON_URL = "market://details?id=com.garvovo.hexagon";
    public GameObject Replay22;
    public GameObject X22;
    /// <summary>
    /// Touch y from the previous frame in both scroll modes, so each frame moves a list by the
    /// finger's change since the last frame.
    /// </summary>
    public float YBegin ;
    /// <summary>
    /// Where a country-list touch began. On release the total travel from here is compared with
    /// MinSdvigToSelect so that a scroll does not also pick a flag.
    /// </summary>
    public float StartPositionY;
    public float MinSdvigToSelect;
    public exSpriteFont NickName;
    public exSpriteFont Name1;
    public exSpriteFont Name2;
    public exSpriteFont Name3;
    public exSpriteFont Balance1;
    public exSpriteFont Balance2;
    public exSpriteFont Balance3;  
    public exSpriteFont TList;
    public exSpriteFont TPList;
    /// <summary>
    /// Which of Cube1..Cube3 currently sits left, centre or right. Awake sets these, and Play
    /// recomputes them from x positions before each swap.
    /// </summary>
    public GameObject LeftCube;
    public GameObject CentreCube;
    public GameObject RigthCube;
    /// <summary>
    /// 2 turns the pivot by +180 degrees, any other value by -180.
    /// </summary>
    public int Orient = 0;
    public int st_1;
    public List<GameObject> Stavka_1;
    /// <summary>
    /// Chip objects instantiated to show the current bet; each tap that hits a collider destroys
    /// them and instantiates a new set.
    /// </summary>
    public List<GameObject> Stavka;
    public GUIText GT;
    public GUIText GT2;
    public exSpriteFont TotalBET;
    public exSpriteFont TotalBalance;
    public string EVLAFEN_STUDIO_URL_MARK = "market://details?id=com.garvovo.whereisthemoney";
    public string EVLAFEN_STUDIO_URL = "market://developer?id=EVLAFEN+Studio";

    private void Awake()
    {
        Debug.Log("Awake");
        // ReadScore must come first, because everything below reads Country, UID, NikName and
        // Balance from Global.
        Global.ReadScore();
        GT.text = Global.Country;
        Global.DT = DateTime.Now;
        CountryCam.enabled = false;
        RecordShow = true;
        // The help screen is parked at x 100000 by default and brought to x 361 only when no UID
        // is stored. In that case the three game cameras stay off until the StartGame tap enables
        // TextCam and MainCam.
        HelpScreen.transform.localPosition = new Vector3(100000, -225, 190);
        if (Global.UID == string.Empty)
        {
            RecCam.enabled = false;
            TextCam.enabled = false;
            MainCam.enabled = false;
            HelpScreen.transform.localPosition = new Vector3(361, -225, 190);
            RecordShow = false;
        }
        ShowCountry();
        LeftCube = Cube1;
        RigthCube = Cube3;
        CentreCube = Cube2;
        NickName.text = Global.NikName;
        //3D настройка
        CentreCube.transform.parent = GameObject.Find("Stol").transform;
        RigthCube.transform.parent = GameObject.Find("Stol").transform;
        LeftCube.transform.parent = GameObject.Find("Stol").transform;
        Vector3 sdvig = new Vector3(-17.58898F, 0, 0);
        LeftCube.transform.eulerAngles = sdvig;
        RigthCube.transform.eulerAngles = sdvig;
        CentreCube.transform.eulerAngles = sdvig;
        // Sharik follows Cube2's x, here and after every shuffle, so Cube2 is the cube that covers
        // it.
        Sharik.transform.localPosition = new Vector3(Cube2.transform.localPosition.x, -0.5f, 0.5f);
        Sharik.SetActiveRecursively(true);
        // Starts with the Centre pivot holding the outer cubes. The 0.01-second RotateTo zeroes
        // that pivot, and its oncomplete runs StopCur like a finished swap.
        ElRotate = Centre;
       LeftCube.transform.parent = ElRotate.transform;
        RigthCube.transform.parent = ElRotate.transform;
        CentreCube.transform.parent = GameObject.Find("Stol").transform;
        iTween.RotateTo(ElRotate, iTween.Hash("x", 0, "z", 0, "y", 0, "time", 0.01,
                                                 "islocal", true, "easetype", iTween.EaseType.linear,
                                                 "oncomplete", "StopCur", "onCompleteTarget",
                                                 GameObject.Find("Stol")));
        // A missing UID or an empty balance both start a fresh game before the balance is used for
        // layout and chip buttons.
        if ((Global.UID == string.Empty)||(Global.Balance == 0))
        {
            Global.NewGame();
        }

        // Screens at least 480 pixels high force the Flurry banner loop on. Otherwise the Mobclix
        // banner is centred: half of its 320-pixel width, scaled by density, is subtracted from
        // the screen middle.
        if (Screen.height >= 480) Global.ShowFlury = true;
        if (Global.ShowFlury)
        {
            StartCoroutine("ShowBaner");
        }
        else
        {
            MobClick1.SetActiveRecursively(true);
            MobClick2.SetActiveRecursively(true);
            MobClick3.SetActiveRecursively(true);
            float density = MobclixAndroid.getScreenDensity();
            MobclixAndroid.createBanner(MobclixAndroidAd.HTML5BANNER_320x50, Screen.width / 2 - 160 * density, 0); //at 320x480 display density=1(Nexus1)!
        }

        float width = Screen.width;
        float height = Screen.height;
        // Half the visible width in sprite units, taking 255 as the half height. For example,
        // 800x480 gives 425, so a 100-wide Play sprite gets its centre at 375, its right edge
        // flush with the edge.
        float halfWidth = (width / height) * 255;
        float exitEdge = halfWidth - ExitSprite.width / 2;
        float playEdge = halfWidth - PlaySprite.width / 2;
	
        float topEdge = halfWidth - TopSprite.width/2;
        float newEdge = halfWidth - NewSprite.width/2; 
		AddSprite.transform.localPosition = new Vector3( (AddSprite.transform.localPosition.x),Screen.height/2-90,AddSprite.transform.localPosition.z);	
        PlaySprite.transform.localPosition = new Vector3(playEdge, PlaySprite.transform.localPosition.y, PlaySprite.transform.localPosition.z);
        // Exit, New and ExitSprite2 mirror this to the left edge with 5 units of margin; Play, Top
        // and PlaySprite2 sit flush on the right.
        ExitSprite.transform.localPosition = new Vector3(-exitEdge+5, ExitSprite.transform.localPosition.y, ExitSprite.transform.localPosition.z);
	
        TopSprite.transform.localPosition = new Vector3( topEdge, TopSprite.transform.localPosition.y, TopSprite.transform.localPosition.z);
        NewSprite.transform.localPosition = new Vector3( -newEdge+5, NewSprite.transform.localPosition.y, NewSprite.transform.localPosition.z);	
		
	    PlaySprite2.transform.localPosition = new Vector3(playEdge, PlaySprite2.transform.localPosition.y, PlaySprite2.transform.localPosition.z);
        ExitSprite2.transform.localPosition = new Vector3(-exitEdge+5, ExitSprite2.transform.localPosition.y, ExitSprite2.transform.localPosition.z);

      
        RecCam.enabled = false;
        Global.BET = 0;
        TotalBET.text = Global.BET.ToString();         
        TotalBalance.text = "Your balance: $ " + Global.Balance;
        SprNick.text = Global.NikName;       
        // Sharik is parked far off here, but the StopCur call below runs its final branch
        // (TotalRotate is 0) and puts it back under Cube2, also setting WaitingTouch.
        Sharik.transform.localPosition = new Vector3(100000, -0.5f, 0.5f);

        // Each chip button is hidden when the balance is below its value. A balance of 75, for
        // example, leaves only f_1, f_5, f_10 and f_50 active. Update repeats this after every
        // tap.
        if (Global.Balance < 10000)
        {
            f_10000.SetActiveRecursively(false);
        }
        if (Global.Balance < 1000)
        {
            f_1000.SetActiveRecursively(false);
        }
        if (Global.Balance < 500)
        {
            f_500.SetActiveRecursively(false);
        }
        if (Global.Balance < 100)
        {
                f_100.SetActiveRecursively(false);
        }
        if (Global.Balance < 50)
        {
                f_50.SetActiveRecursively(false);
        }
        if (Global.Balance < 10)
        {
            f_10.SetActiveRecursively(false);
        }
        if (Global.Balance < 5)
        {
            f_5.SetActiveRecursively(false);
        }
        if (Global.Balance < 1)
        {
            f_1.SetActiveRecursively(false);
        }

        // Both requests are started on the ServerWork component of Stol with the current balance.
        GameObject.Find("Stol").GetComponent<ServerWork>().StartCoroutine("GetPlace", Global.Balance);	
        TotalRotate = 0;
        StopCur();
        	
        GameObject.Find("Stol").GetComponent<ServerWork>().StartCoroutine("GetTOP", Global.Balance);
	
    }

    /// <summary>
    /// Shows the top banner for 30 seconds, removes it and restarts itself. The restart is started
    /// by name, so StopCoroutine("ShowBaner") in the EXIT2 tap can end the loop.
    /// </summary>
    public System.Collections.IEnumerator ShowBaner()
    {
        FlurryAndroid.showBanner("Thimblerig", 0, 0); //0-top 1-bottom!
        yield return new WaitForSeconds(30);
        FlurryAndroid.destroyBanner();
        StartCoroutine("ShowBaner");
    }

    /// <summary>
    /// Fades PadeIO up, moves the four screen roots to the given x values while the overlay is most
    /// opaque, and fades back down. GameMode stays FadeInOut the whole time, so taps are ignored
    /// until GM is set at the end. A value of 0 shows a root and 100000 parks it.
    /// </summary>
    public System.Collections.IEnumerator FadeIO(float x1, float x2, float x3, float x4, GameRegim GM)
    {
        Debug.Log("FadeIO");
        GameMode = GameRegim.FadeInOut;
        alfa = 0;
        while (alfa < 0.5)
        {
            // Each step adds 3 × deltaTime of alpha. At 60 frames a second that is about 0.05 per
            // step, so roughly ten steps reach 0.5.
            alfa += 0.03F * Time.deltaTime * 100;
            PadeIO.color = new Color(PadeIO.color.r, PadeIO.color.g, PadeIO.color.b, alfa);
            yield return new WaitForSeconds(0.01F);
        }
        StolExit.transform.position = new Vector3(x1, 0, 0);
        StolGame.transform.position = new Vector3(x2, 0, 0);
        StolTop.transform.position = new Vector3(x3, 0, 0);
        StolTopAndName.transform.position = new Vector3(x4, 0, 0);
        // All four roots parked means the country page is wanted: its camera is turned on and the
        // page is slid to x -67. The RollCountry tap in Update later slides it back out.
        if ((x1 == 100000) & (x2 == 100000) & (x3 == 100000) & (x4 == 100000))
        {
            CountryCam.enabled = true;
            iTween.MoveTo(CountryPage, iTween.Hash("x", -67, "time", 0.1,
                                                           "islocal", true, "easetype", iTween.EaseType.linear));
        }
        // The StolTopAndName view also puts away the help screen, covering the return after a
        // country has been chosen.
        if ((x1 == 100000) & (x2 == 100000) & (x3 == 100000) & (x4 == 0))
        {
            RecordShow = true;
            HelpScreen.transform.localPosition = new Vector3(100000, -225, 190);
        }
        while (alfa > 0)
        {
            alfa += -0.03F * Time.deltaTime * 100;
            PadeIO.color = new Color(PadeIO.color.r, PadeIO.color.g, PadeIO.color.b, alfa);
            yield return new WaitForSeconds(0.01F);
        }
        // The top list is requested only once the StolTop view is fully faded in, with x1 and x2
        // parked and x3 at 0.
        if ((x1 == 100000) & (x2 == 100000) & (x3 == 0))
        {
            GameObject.Find("Stol").GetComponent<ServerWork>().StartCoroutine("GetTOP", Global.Balance);
        }        
        GameMode = GM;
        yield return true;
    }

    /// <summary>
    /// First step of the lift after a guess: raises nap to y 1.5 in 0.25 s. Pause holds it there
    /// for 0.5 s by moving to the same height, and Down lowers it; each step names the next as its
    /// oncomplete on Stol.
    /// </summary>
    public void UpAndDown()
    {
        Debug.Log("UpAndDown");
        iTween.MoveTo(nap, iTween.Hash("y", 1.5f, "time", 0.25, 
                                       "islocal", true, "easetype", iTween.EaseType.linear, 
                                       "oncomplete", "Pause", "onCompleteTarget", 
                                       GameObject.Find("Stol")));             
    }

    public void Pause()
    {
        Debug.Log("Pause");
        iTween.MoveTo(nap, iTween.Hash("y", 1.5f, "time", .5,
                                   "islocal", true, "easetype", iTween.EaseType.linear,
                                   "oncomplete", "Down", "onCompleteTarget",
                                   GameObject.Find("Stol")));
    }

    public void Down()
    {
        Debug.Log("Down");
        iTween.MoveTo(nap, iTween.Hash("y", 0, "time", 0.25,
                                       "islocal", true, "easetype", iTween.EaseType.linear,
                                       "oncomplete", "EndUpAndDown", "onCompleteTarget",
                                       GameObject.Find("Stol")));
    }
    
    /// <summary>
    /// If the lifted cube is not n2, Cube2 is lifted next with the second chain to show where
    /// Sharik was. Lifting n2 itself ends at once with WaitingTouch.
    /// </summary>
    public void EndUpAndDown()
    {
        Debug.Log("EndUpAndDown");
        if (nap.name != "n2")
        {
            nap = Cube2;
            UpAndDown2();
        }
        else GameMode = GameRegim.WaitingTouch;
    }

    /// <summary>
    /// Same up, hold and down timings as UpAndDown, but it finishes in EndUpAndDown2, which only
    /// returns to WaitingTouch.
    /// </summary>
    public void UpAndDown2()
    {
        Debug.Log("UpAndDown2");
        iTween.MoveTo(nap, iTween.Hash("y", 1.5f, "time", 0.25,
                                       "islocal", true, "easetype", iTween.EaseType.linear,
                                       "oncomplete", "Pause2", "onCompleteTarget",
                                       GameObject.Find("Stol")));
    }

    public void Pause2()
    {
        Debug.Log("Pause2");
        iTween.MoveTo(nap, iTween.Hash("y", 1.5f, "time", .5,
                                   "islocal", true, "easetype", iTween.EaseType.linear,
                                   "oncomplete", "Down2", "onCompleteTarget",
                                   GameObject.Find("Stol")));
    }

    public void Down2()
    {
        Debug.Log("Down2");
        iTween.MoveTo(nap, iTween.Hash("y", 0, "time", 0.25,
                                       "islocal", true, "easetype", iTween.EaseType.linear,
                                       "oncomplete", "EndUpAndDown2", "onCompleteTarget",
                                       GameObject.Find("Stol")));
    }

    public void EndUpAndDown2()
    {
        Debug.Log("EndUpAndDown2");
        GameMode = GameRegim.WaitingTouch;
    }

    /// <summary>
    /// Pre-shuffle lift of Cube2, started by the Play and RePlay taps, with the same
    /// 0.25/0.5/0.25-second timing as the other chains.
    /// </summary>
    public void PPUpAndDown2()
    {
        Debug.Log("PPUpAndDown2");
        iTween.MoveTo(nap, iTween.Hash("y", 1.5f, "time", 0.25,
                                       "islocal", true, "easetype", iTween.EaseType.linear,
                                       "oncomplete", "PPPause2", "onCompleteTarget",
                                       GameObject.Find("Stol")));
    }

    public void PPPause2()
    {
        Debug.Log("PPPause2");
        iTween.MoveTo(nap, iTween.Hash("y", 1.5f, "time", .5,
                                   "islocal", true, "easetype", iTween.EaseType.linear,
                                   "oncomplete", "PPDown2", "onCompleteTarget",
                                   GameObject.Find("Stol")));
    }

    public void PPDown2()
    {
        Debug.Log("PPDown2");
        iTween.MoveTo(nap, iTween.Hash("y", 0, "time", 0.25,
                                       "islocal", true, "easetype", iTween.EaseType.linear,
                                       "oncomplete", "PPEndUpAndDown2", "onCompleteTarget",
                                       GameObject.Find("Stol")));
    }

    public void PPEndUpAndDown2()
    {
        Debug.Log("PPEndUpAndDown2");
        // Sharik is parked away for the whole shuffle; the last StopCur brings it back under
        // Cube2. StartingPlay is required for Play to choose the first swap.
        Sharik.transform.localPosition = new Vector3(100000, -0.5f, 0.5f);
        GameMode = GameRegim.StartingPlay;
        StartCoroutine("Play");
    }


    /// <summary>
    /// Sets the per-swap turn time from the bet tier; under 500, a larger balance also speeds it
    /// up, with a floor of 0.13 s. Examples: bet 10 with balance 1000 gives 0.26 − 0.008 − 0.00033
    /// ≈ 0.252; bet 600 gives 0.138; bet 5000 gives 0.115; bet 20000 gives 0.08; 50000 or more
    /// gives 0.05.
    /// </summary>
    public void GetTime()
    {
        // The floor matters for large balances: bet 10 with balance 500000 would give about 0.085,
        // which is raised to 0.13.
        if (Global.BET < 50) time = 0.26F - 0.0008F * Global.BET - 0.00000033333333333333f * Global.Balance;
        if (Global.BET < 50) if (time <= 0.13) time = 0.13F;

        if (Global.BET >= 50 & Global.BET < 100) time = 0.22F - 0.0004F * Global.BET -0.00000016666666666666F * Global.Balance;
        if (Global.BET >= 50 & Global.BET < 100) if (time <= 0.13) time = 0.13F;

        if (Global.BET >= 100 & Global.BET < 500) time = 0.18F - 0.00006F * Global.BET - 0.000000066666666666666F   * Global.Balance;
        if (Global.BET >= 100 & Global.BET < 500) if (time <= 0.13) time = 0.13F;

        if (Global.BET >= 500 & Global.BET < 1000) time = 0.15F - 0.00002F * Global.BET;

        if (Global.BET >= 1000 & Global.BET < 10000) time = 0.13F - 0.0000029999999999999F * Global.BET;

        if (Global.BET >= 10000 & Global.BET < 50000) time = 0.1F - 0.0000009999999999999F * Global.BET;

        if (Global.BET >= 50000) time = 0.05F;
    }

    /// <summary>
    /// One swap per call. In StartingPlay it chooses the pair, direction and pivot; in StartRotate
    /// it starts the iTween turn whose oncomplete is StopCur. StopCur then either calls Play again
    /// or ends the shuffle.
    /// </summary>
    public IEnumerator Play()
    {
        Debug.Log("Play");
        float Speed = 0.0f;        
        if (GameMode == GameRegim.StartingPlay)
        {
            LastPath = path;
            // rnd.Next(1, 4) yields 1, 2 or 3, and redrawing until the value differs from LastPath
            // keeps the same pair from being swapped twice in a row.
            while (path == LastPath)
            {
                path = rnd.Next(1, 4);
            }
            Orient = rnd.Next(1, 3);
            if (Orient == 2)
            {
                Global.step = -1.0f * Speed;
            }
            else
                Global.step = Speed;

            // Roles come from the cubes' current x positions, because earlier swaps have moved
            // them: below -2 is left, above 2 is right, between -1 and 1 is centre.
            if (Cube1.transform.localPosition.x < -2) LeftCube = Cube1;
            if (Cube2.transform.localPosition.x < -2) LeftCube = Cube2;
            if (Cube3.transform.localPosition.x < -2) LeftCube = Cube3;

            if (Cube1.transform.localPosition.x > +2) RigthCube = Cube1;
            if (Cube2.transform.localPosition.x > +2) RigthCube = Cube2;
            if (Cube3.transform.localPosition.x > +2) RigthCube = Cube3;

            if (Cube1.transform.localPosition.x > -1) if (Cube1.transform.localPosition.x < 1) CentreCube = Cube1;
            if (Cube2.transform.localPosition.x > -1) if (Cube2.transform.localPosition.x < 1) CentreCube = Cube2;
            if (Cube3.transform.localPosition.x > -1) if (Cube3.transform.localPosition.x < 1) CentreCube = Cube3;
            

            // Only the two cubes that move are parented to the pivot; the third goes back under
            // Stol so that it stays in place during the turn.
            if (path == 1)
            {
                ElRotate = Left;
                LeftCube.transform.parent = ElRotate.transform;
                CentreCube.transform.parent = ElRotate.transform;
                RigthCube.transform.parent = GameObject.Find("Stol").transform;
            }
            if (path == 2)
            {
                ElRotate = Rigth;
                CentreCube.transform.parent = ElRotate.transform;
                RigthCube.transform.parent = ElRotate.transform;
                LeftCube.transform.parent = GameObject.Find("Stol").transform;
            }
            if (path == 3)
            {
                ElRotate = Centre;
                LeftCube.transform.parent = ElRotate.transform;
                RigthCube.transform.parent = ElRotate.transform;
                CentreCube.transform.parent = GameObject.Find("Stol").transform;
            }
            GT.text = path + "  " + LeftCube.name + "  " + CentreCube.name + "  " + RigthCube.name;         
            GameMode = GameRegim.StartRotate;
            // Counted here, before the turn starts, so StopCur's test TotalRotate > 0 after the
            // 35th swap sees 0 and ends the shuffle.
            TotalRotate--;
            rUgol = 0.0f;            
        }
        if (GameMode == GameRegim.StartRotate)
        {
            if (Orient == 2)
            {
                // The pivot is first stepped 2 degrees by hand and iTween then covers the
                // remaining 178, so the total turn is 180 degrees in the chosen direction.
                Vector3 angles = new Vector3(ElRotate.transform.eulerAngles.x, ElRotate.transform.eulerAngles.y + 2, ElRotate.transform.eulerAngles.z);
                ElRotate.transform.eulerAngles = angles;
                iTween.RotateTo(ElRotate, iTween.Hash("x", 0, "z", 0, "y", ElRotate.transform.eulerAngles.y + 178, "time", time,
                                                 "islocal", true, "easetype", iTween.EaseType.linear,
                                                 "oncomplete", "StopCur", "onCompleteTarget",
                                                 GameObject.Find("Stol")));                
            }
            else
            {
                Vector3 angles = new Vector3(ElRotate.transform.eulerAngles.x, ElRotate.transform.eulerAngles.y - 2, ElRotate.transform.eulerAngles.z);
                ElRotate.transform.eulerAngles = angles;
                iTween.RotateTo(ElRotate, iTween.Hash("x", 0, "z", 0, "y", ElRotate.transform.eulerAngles.y - 178, "time", time,
                                                 "islocal", true, "easetype", iTween.EaseType.linear,
                                                 "oncomplete", "StopCur", "onCompleteTarget",
                                                 GameObject.Find("Stol")));                   
            }
            
            yield return null;            
        }
 }

    /// <summary>
    /// Shows the flag for Global.Country. A value of "-" or empty becomes "NO COUNTRY". The name
    /// must match a scene object that has an exSprite child, whose index selects the sprite from
    /// atlas.
    /// </summary>
    private void ShowCountry()
    {
        Debug.Log("ShowCountry");
        try {
            if ((Global.Country == "-") || (Global.Country == string.Empty)) Global.Country = "NO COUNTRY";
        }
        catch(Exception) {
            Global.Country = "NO COUNTRY";
        }
        GameObject CurrentCountry = GameObject.Find(Global.Country);
        exSprite flag = CurrentCountry.GetComponentInChildren<exSprite>();
        YourCountry.SetSprite(atlas, flag.index);
    }

     /// <summary>
     /// Runs as the oncomplete of each turn. It rounds the pivot's y angle to the nearest multiple
     /// of 180 (359.6 becomes 360 and 178.5 becomes 180), returns all cubes to Stol and resets
     /// their tilt, so the next Play starts from clean positions.
     /// </summary>
     private void StopCur()
    {
         Debug.Log("StopCur");
        if (TotalRotate > 0)
        {            
            float ugol = (float)System.Math.Round(ElRotate.transform.eulerAngles.y / 180);            
            Vector3 angles = new Vector3(ElRotate.transform.eulerAngles.x, ugol * 180, ElRotate.transform.eulerAngles.z);
            ElRotate.transform.eulerAngles = angles;
            Debug.Log(string.Format("  2 - ugol={0}",ElRotate.transform.eulerAngles));        
            // Further swaps remain: Play is started again in StartingPlay so that it selects a new
            // pair.
            GameMode = GameRegim.StartingPlay;
            CentreCube.transform.parent = GameObject.Find("Stol").transform;
            RigthCube.transform.parent = GameObject.Find("Stol").transform;
            LeftCube.transform.parent = GameObject.Find("Stol").transform;
            Vector3 sdvig = new Vector3(-17.58898F, 0, 0);
            LeftCube.transform.eulerAngles = sdvig;
            RigthCube.transform.eulerAngles = sdvig;
            CentreCube.transform.eulerAngles = sdvig;
            StartCoroutine("Play");
        }
        else
        {
            float ugol = (float)System.Math.Round(ElRotate.transform.eulerAngles.y / 180);
            Vector3 angles = new Vector3(ElRotate.transform.eulerAngles.x, ugol * 180, ElRotate.transform.eulerAngles.z);

            ElRotate.transform.eulerAngles = angles;
            CentreCube.transform.parent = GameObject.Find("Stol").transform;
            RigthCube.transform.parent = GameObject.Find("Stol").transform;
            LeftCube.transform.parent = GameObject.Find("Stol").transform;
            Vector3 sdvig = new Vector3(-17.58898F, 0, 0);
            LeftCube.transform.eulerAngles = sdvig;
            RigthCube.transform.eulerAngles = sdvig;
            CentreCube.transform.eulerAngles = sdvig;
            // Shuffle over: Sharik is placed back under Cube2, wherever Cube2 ended up, taps are
            // accepted again and Update is switched back on.
            Sharik.transform.localPosition = new Vector3(Cube2.transform.localPosition.x, -0.5f, 0.5f);
            GameMode = GameRegim.WaitingTouch;
            if (ShowDopButton) ShowButton();
            StopUpdate = false;
            ShowDopButton = false;
        }
    }

     /// <summary>
     /// Places Replay22 and X22 to the right of the Play column, one Play-sprite width plus 20
     /// units away, and slides them in over 0.5 s. X22 follows 0.5 s later, and only when the
     /// balance can cover doubling the bet.
     /// </summary>
     public void ShowButton()
     {
         float width = Screen.width;
         float height = Screen.height;
         float halfWidth = (width / height) * 255;
         float playEdge = halfWidth - PlaySprite.width / 2;
         Replay22.transform.localPosition = new Vector3(playEdge + PlaySprite.width + 20, Replay22.transform.localPosition.y, Replay22.transform.localPosition.z);
         X22.transform.localPosition = new Vector3(playEdge + PlaySprite.width + 20, X22.transform.localPosition.y, X22.transform.localPosition.z);
         iTween.MoveTo(Replay22, iTween.Hash("x", playEdge, "time", 0.5, "islocal", true, "easetype", iTween.EaseType.easeOutBack));
         if (Global.BET <= Global.Balance)
         {
             iTween.MoveTo(X22, iTween.Hash("x", playEdge, "time", 0.5, "delay", 0.5, "islocal", true, "easetype", iTween.EaseType.easeOutBack));
         }

     }

     /// <summary>
     /// Parks both buttons at x 10000; most taps call this so that the post-shuffle buttons
     /// disappear.
     /// </summary>
     public void HideButton()
     {
         Replay22.transform.localPosition = new Vector3(10000, Replay22.transform.localPosition.y, Replay22.transform.localPosition.z);
         X22.transform.localPosition = new Vector3(10000, X22.transform.localPosition.y, X22.transform.localPosition.z);
     }

    /// <summary>
    /// Opens the on-screen keyboard prefilled with the current nick and yields each frame until it
    /// closes. The text is then cut to 12 characters (a 15-character entry keeps its first 12),
    /// shown in both labels, saved, and the top list is requested again.
    /// </summary>
    private IEnumerator TextInput()
    {
        Debug.Log("TextInput");    
        iPhoneKeyboard keyboard = iPhoneKeyboard.Open(Global.NikName);
        while (keyboard.active) {
            yield return null;
        }
        Global.NikName = keyboard.text;
        if (Global.NikName.Length > 12) Global.NikName = Global.NikName.Substring(0, 12);
        SprNick.text = Global.NikName;
        NickName.text = Global.NikName;
        Global.SaveScore();
        GameObject.Find("Stol").GetComponent<ServerWork>().StartCoroutine("GetTOP", Global.Balance);
    }

    /// <summary>
    /// Moves Cube1 and Cube2 under Left and turns it in 180 one-degree steps inside one call, so
    /// the whole half-turn takes effect within a single frame, with no animation.
    /// </summary>
    private void Play2()
    {
        Debug.Log("Play2");
        Cube1.transform.parent = Left.transform; 
        Cube2.transform.parent = Left.transform; 
        Cube3.transform.parent = GameObject.Find("Stol").transform; 
        rUgol = 0f;
        while (rUgol < 180f)
        {
            Left.transform.Rotate(Vector3.up, 1f);
            rUgol++;
        }

    }
 
    private void Update()
    {
        if (!StopUpdate)
        {
            Debug.Log("Update");
            // These checks run every frame while Update is active, so SaveScore or GetTOP is
            // called again on each frame until something else changes SaveMode.
            GT2.text = Global.SaveMode.ToString();
            if (Global.SaveMode == SaveRegim.NotGoodSave)
            {
                Global.SaveScore();
            }
            if (Global.SaveMode == SaveRegim.GoodSave)
            {
                GameObject.Find("Stol").GetComponent<ServerWork>().StartCoroutine("GetTOP", Global.Balance);
            }
            if (Global.SaveMode == SaveRegim.NotGoodLoad)
            {
                GameObject.Find("Stol").GetComponent<ServerWork>().StartCoroutine("GetTOP", Global.Balance);
            }           
        #region city //-- выбор страны!
			if (GameMode == GameRegim.RollCountry)
        	{
				if (Input.touchCount>0) //есть хоть одно касание
                {
                    Touch t0 = Input.GetTouch(0);
                    //Двигаем
                    if (CRoll) 
                        {
                            // Finger movement is scaled by 1.5; a 20-pixel drag moves the list 30
                            // units. It is then clamped so the list's y stays within 80 to 11000.
                            dY2 = (t0.position.y - YBegin) * 1.5f;
                            if (CountryList2.transform.localPosition.y + dY2 <= 80)
                                {
                               	 //коллизия - верх
                              		dY2 = 80 - CountryList2.transform.localPosition.y;
                              		}
                            if (CountryList2.transform.localPosition.y + dY2 >= 11000)
                                {  
                                //коллизия - низ 
                                dY2 = 11000 - CountryList2.transform.localPosition.y;
                              		}
                            CountryList2.transform.localPosition = new Vector3(CountryList2.transform.localPosition.x, CountryList2.transform.localPosition.y + dY2, CountryList2.transform.localPosition.z);
                            YBegin = t0.position.y;
                        }
                    //Определяем начальную точку
                    if (!CRoll)
                        {
                        YBegin = t0.position.y;
                        CRoll = true;
                        StartPositionY = t0.position.y;
                        }
                    //выбираем, только если палец почти не сдвинулся
                    if (t0.phase == TouchPhase.Ended)
                        {
                            // A release near the starting point counts as a tap. The ray uses
                            // CountryCam, and the name of the collider it hits becomes
                            // Global.Country.
                            if (Math.Abs(t0.position.y -StartPositionY) <= MinSdvigToSelect)
                        {
                        Ray ray = CountryCam.ScreenPointToRay(t0.position);
                        RaycastHit hit;
                        if (Physics.Raycast(ray, out hit, 1000))
                        {
                            string name = hit.collider.gameObject.name;

                            GT.text = name;
                            Global.Country = name;
                            StartCoroutine(FadeIO(100000, 100000, 100000, 0, GameRegim.WaitingTouch));
                            iTween.MoveTo(CountryPage, iTween.Hash("x", -100000, "time", 0.3, "islocal", true, "easetype", iTween.EaseType.linear));
                            //сохраняем страну
                            GameObject CurrentCountry = GameObject.Find(Global.Country);
                            exSprite flag = CurrentCountry.GetComponentInChildren<exSprite>();
                            YourCountry.SetSprite(atlas, flag.index);

                            Global.SaveScore();
                            // Update acts only on NotGoodSave, GoodSave and NotGoodLoad, so GT2 just shows
                            // StartSave until the post's answer or the next GetTOP replaces it.
                            Global.SaveMode = SaveRegim.StartSave;
                            }
                        }
                        // Reset on every release, selected or not, so the next touch records a new
                        // start point.
                        CRoll = false;                        
                        }
                }
				
			}
		#endregion
        #region Moving //-- ТОП игроков - перемещение!
        // A cancelled touch never reaches Ended, so the scroll also ends once no touch is left.
        if (GameMode == GameRegim.RollTop && Input.touchCount == 0) GameMode = GameRegim.WaitingTouch;
        if (GameMode == GameRegim.RollTop)
        {
            Touch t0 = Input.GetTouch(0);
            // Same 1.5 scaling as the country list. Both lists are shifted by the same clamped
            // step so their rows stay aligned.
            float dY22 = (t0.position.y - YBegin) * 1.5f;
            if (TList.transform.localPosition.y + dY22 <= -200)
            {
                //коллизия - низ
                dY22 = -200 - TList.transform.localPosition.y;
            }
            // The upper limit grows with the list's collider height h as ((h + 27) / 81 − 8) × 54
            // − 200. For example, h = 1269 gives (16 − 8) × 54 − 200 = 232, so the list moves
            // between -200 and 232.
            if (TList.transform.localPosition.y + dY22 >= ((TList.collider.bounds.size.y + 81 - 54) / 81 - 8) * 54 - 200)
            {
                //коллизия - верх                
                dY22 = ((TList.collider.bounds.size.y + 81 - 54) / 81 - 8) * 54 - 200 - TList.transform.localPosition.y;
            }

            TList.transform.localPosition = new Vector3(TList.transform.localPosition.x, TList.transform.localPosition.y + dY22, TList.transform.localPosition.z);
            TPList.transform.localPosition = new Vector3(TPList.transform.localPosition.x, TPList.transform.localPosition.y + dY22, TPList.transform.localPosition.z);
            YBegin = t0.position.y;
            if (t0.phase == TouchPhase.Ended) GameMode = GameRegim.WaitingTouch;
        }
        #endregion
        if ((GameMode == GameRegim.WaitingTouch) )
        {
            //Определяем - нажата игрок или его кнопки!
            int nTouch = Input.touchCount;
            // Only a single touch in its Began phase counts, so holding or dragging a finger does
            // not repeat an action every frame.
            if (nTouch > 0) //есть хоть одно касание
            {
                Touch t0 = Input.GetTouch(0);
                if (nTouch == 1)  //ровно одно касание и оно сейчас запустилось
                    if (t0.phase == TouchPhase.Began)
                    {
                            // Everything below depends on the name of the collider the ray hits
                            // within 1000 units of the main camera.
                            Ray ray = Camera.mainCamera.ScreenPointToRay(t0.position);
                            RaycastHit hit;
                            if (Physics.Raycast(ray, out hit, 1000))
                            {
                                #region расчет ставки
                                string name = hit.collider.gameObject.name;
                                GT.text = name;

                                switch (name)
                                {
                                    case "Inputname":
                                        StartCoroutine("TextInput");
                                        HideButton();
                                        break;
                                    case "EnterName":
                                        StartCoroutine("TextInput");
                                        HideButton();
                                        break;
                                    // Doubles the bet by moving another BET from the balance,
                                    // provided the balance covers it. A bet of 50 with a balance
                                    // of 80 becomes a bet of 100 with a balance of 30.
                                    case "X2":
                                        if (Global.BET <= Global.Balance)
                                        {
                                            Global.Balance -= Global.BET; 
                                            Global.BET += Global.BET;
                                            HideButton();
                                        }
                                        break;
                                    // Starts a new shuffle even after a round has been played,
                                    // which Play does not do. Otherwise it has the same setup: 35
                                    // swaps, Sharik under Cube2, the PP lift, and Update switched
                                    // off.
                                    case "RePlay":
                                            if (Global.BET > 0)
                                            {
                                                GetTime();
                                                rUgol = 0.0f;
                                                UD = 0;
                                                TotalRotate = 35;
                                                GameMode = GameRegim.UpNaperstok;
                                                Sharik.transform.localPosition = new Vector3(Cube2.transform.localPosition.x, -0.5f, 0.5f);
                                                nap = Cube2;
                                                PPUpAndDown2();
                                                StopUpdate = true;
                                                WasRound = true;
                                                ShowDopButton = true;
                                                HideButton();
                                            }
                                        break;
                                    // With a bet and no round in progress, this starts a shuffle.
                                    // If a shuffle has finished and no guess has been made, the
                                    // bet goes back to the balance and the round ends instead.
                                    case "Play":
                                        if (Global.BET > 0)
                                        {                                            
                                            if (!WasRound)
                                            {
                                                GetTime();
                                                rUgol = 0.0f;
                                                UD = 0;
                                                TotalRotate = 35;
                                                GameMode = GameRegim.UpNaperstok;
                                                Sharik.transform.localPosition = new Vector3(Cube2.transform.localPosition.x, -0.5f, 0.5f);
                                                nap = Cube2;
                                                PPUpAndDown2();
                                                StopUpdate = true;
                                                WasRound = true;
                                                ShowDopButton = true;
                                            }
                                            else
                                            {
                                                Global.Balance += Global.BET;
                                                Global.BET = 0;
                                                WasRound = false;
                                            }
                                        }
                                        HideButton();
                                        break;

                                    #region Скучный но важный функционал кнопок
                                    case "Yes":
                                           // Sends the minutes since Awake set Global.DT, then
                                           // quits.
                                           TimeSpan sessionTime = DateTime.Now.Subtract(Global.DT);
                                           GameObject.Find("Stol").GetComponent<ServerWork>().PostGameTime(Global.NikName, Global.UID, sessionTime.TotalMinutes);
                                           Application.Quit();
                                        break;
                                    case "AddHexagon":
                                        FlurryAndroid.logEvent("Hexagon");
                                        Application.OpenURL(HEXAGON_URL);
                                        break;
                                    case "MoreGame":
                                        GameObject.Find("Stol").GetComponent<ServerWork>().PostMore(Global.NikName, Global.UID, Global.Balance);
                                        Application.OpenURL("https://play.google.com/store/apps/developer?id=EVLAFEN+Studio");
                                        FlurryAndroid.logEvent("MoreGame");
                                        break;
                                   case "Mark":
                                        FlurryAndroid.logEvent("Mark");
                                        Application.OpenURL(EVLAFEN_STUDIO_URL_MARK);
                                        Application.Quit();
                                        break;
                                    case "StartGame":
                                        HideButton();
                                        TextCam.enabled = true;
                                        MainCam.enabled = true;
                                        HelpScreen.transform.localPosition = new Vector3(100000, -225, 190);
                                        RecordShow = true;
                                        break;
                                    // All four roots parked brings up the country page, and
                                    // RollCountry hands touches to the list scroll above.
                                    case "EnterCountry":
                                        StartCoroutine(FadeIO(100000, 100000, 100000, 100000, GameRegim.RollCountry));
                                        break;
                                    // Leaving the table returns any bet on the table to the
                                    // balance and fades to the StolTopAndName view.
                                    case "Exit":
                                        WasRound = false;
                                        GameMode = GameRegim.WaitingTouch;
                                        StartCoroutine(FadeIO(100000, 100000, 100000, 0, GameRegim.WaitingTouch));
                                        RecordShow = true;
                                        LastBet = Global.BET;
                                        Global.Balance += Global.BET;
                                        Global.BET = 0;
                                        HideButton();
                                        break;
                                    // Removes whichever banner type is running, fades to the
                                    // StolExit view, returns the bet to the balance and refreshes
                                    // the top list.
                                    case "EXIT2":
                                        if (Global.ShowFlury)
                                        {
                                            StopCoroutine("ShowBaner");
                                            FlurryAndroid.destroyBanner();
                                        }
                                        else 
                                        {
                                            MobclixAndroid.destroyBanner();
                                        }
                                        WasRound = false;
                                        GameMode = GameRegim.WaitingTouch;
                                        StartCoroutine(FadeIO(0, 100000, 100000, 100000, GameRegim.WaitingTouch));
                                        RecordShow = false;
                                        #region Выход без ставки!
                                        GameObject.Find("Stol").GetComponent<ServerWork>().StartCoroutine("GetTOP", Global.Balance);                                        
                                        LastBet = Global.BET;
                                        Global.Balance += Global.BET;
                                        Global.BET = 0;
                                        #endregion
                                        HideButton();                                        
                                        break;
                                    // Clears and rewinds both top-list texts to y -200 before
                                    // fading to StolTop; FadeIO requests the new list once the
                                    // fade is done. Any bet goes back to the balance.
                                    case "Top":
                                        FlurryAndroid.logEvent("Top");
                                        
                                        TList.text = string.Empty;
                                        TPList.text = string.Empty;

                                        TList.transform.localPosition = new Vector3(TList.transform.localPosition.x, -200, TList.transform.localPosition.z);
                                        TPList.transform.localPosition = new Vector3(TPList.transform.localPosition.x, -200, TPList.transform.localPosition.z);
                                        
                                        StartCoroutine(FadeIO(100000, 100000, 0, 100000, GameRegim.WaitingTouch));
                                        RecCam.enabled = true;
                                        
                                        Global.Balance += Global.BET;
                                        Global.BET = 0;
                                        WasRound = false;
                                        GameMode = GameRegim.WaitingTouch ;
                                        HideButton();
                                        
                                        break;
                                    // Begins a drag of the top list from this touch's y; the
                                    // RollTop block above handles the following frames.
                                    case "TopList":
                                        GameMode = GameRegim.RollTop;
                                        YBegin = t0.position.y;
                                        HideButton();
                                        break;
                                    case "PLAY2":
                                        RecordShow = false;                                        
                                        StartCoroutine(FadeIO(100000, 0, 100000, 100000, GameRegim.WaitingTouch));
                                        HideButton();
                                        break;
                                    // Back to StolTopAndName from the exit view, restarting the
                                    // banner that EXIT2 removed.
                                    case "No":
                                        RecordShow = true;
                                        StartCoroutine(FadeIO(100000, 100000, 100000, 0, GameRegim.WaitingTouch));
                                        if (Global.ShowFlury) StartCoroutine("ShowBaner");
                                        else
                                        {
                                            float density = MobclixAndroid.getScreenDensity();
                                            MobclixAndroid.createBanner(MobclixAndroidAd.HTML5BANNER_320x50, Screen.width / 2 - 160 * density, 0); //at 320x480 display density=1(Nexus1)!
                                        }
                                        break;
                                    case "Back":                                        
                                        HideButton();
                                        StartCoroutine(FadeIO(100000, 0, 100000, 100000, GameRegim.WaitingTouch));
                                        RecCam.enabled = false;
                                     break;
                                    case "NewGame":
                                        FlurryAndroid.logEvent("NewGame");
                                        #region Место в ТОПе!!
                                        // Before the reset, a small balance (100 or less, with or
                                        // without the current bet) sends DeleteScore for this
                                        // player.
                                        if (Global.Balance <= 100 || Global.Balance + Global.BET <= 100)
                                        {
                                            GameObject.Find("Stol").GetComponent<ServerWork>().DeleteScore(Global.NikName, Global.UID, Global.Balance);
                                        }
                                        #endregion
                                        GT.text = Global.UID; 
                                        Global.NewGame();
                                        WasRound = false;
                                        GameMode = GameRegim.WaitingTouch;
                                        GameObject.Find("Stol").GetComponent<ServerWork>().StartCoroutine("GetPlace", Global.Balance);
                                        HideButton();
                                        break;
                                    #endregion
                                    // A wrong guess: the bet, already taken from the balance, is
                                    // simply dropped. Cube1 is lifted, and EndUpAndDown then lifts
                                    // Cube2 as well.
                                    case "n1":
                                            if (WasRound)
                                            {
                                                Sharik.transform.localPosition = new Vector3(Cube2.transform.localPosition.x, -0.5f, 0.5f);
                                                GameMode = GameRegim.UpNaperstok; UD = 0; Global.BET = 0;
                                                nap = Cube1; UpAndDown();
                                                Global.SaveScore();
                                                WasRound = false;
                                                GameObject.Find("Stol").GetComponent<ServerWork>().StartCoroutine("GetPlace", Global.Balance);
                                                GameObject.Find("Stol").GetComponent<ServerWork>().StartCoroutine("GetTOP", Global.Balance);
                                                HideButton();
                                            }
                                        break;
                                    case "n2":
                                            if (WasRound)
                                            {
                                                Sharik.transform.localPosition = new Vector3(Cube2.transform.localPosition.x, -0.5f, 0.5f);
                                                // The correct guess: twice the bet is added back, so
                                                // a bet of 20 turns a balance of 80 into 120, a net
                                                // gain of 20. Lifting Cube2 ends the chain directly.
                                                GameMode = GameRegim.UpNaperstok;UD = 0;Global.Balance +=Global.BET*2;Global.BET = 0;
                                                nap = Cube2;UpAndDown();
                                                Global.SaveScore();
                                                WasRound = false;
                                                GameObject.Find("Stol").GetComponent<ServerWork>().StartCoroutine("GetPlace", Global.Balance);
                                                GameObject.Find("Stol").GetComponent<ServerWork>().StartCoroutine("GetTOP", Global.Balance);
                                                HideButton();
                                            }
                                        break;
                                    case "n3":
                                            if (WasRound)
                                            {
                                                Sharik.transform.localPosition = new Vector3(Cube2.transform.localPosition.x, -0.5f, 0.5f);
                                                GameMode = GameRegim.UpNaperstok;UD = 0;Global.BET = 0;
                                                nap = Cube3;UpAndDown();                                                 
                                                Global.SaveScore(); 
                                                WasRound = false;
                                                GameObject.Find("Stol").GetComponent<ServerWork>().StartCoroutine("GetPlace", Global.Balance);
                                                GameObject.Find("Stol").GetComponent<ServerWork>().StartCoroutine("GetTOP", Global.Balance);
                                                HideButton();
                                            }
                                        break;

                                    #region Stavka
                                    // Returns the whole bet to the balance. Only the chip objects
                                    // are removed here; the redraw below builds nothing for a bet
                                    // of 0.
                                    case "Chancel Bet":
                                        if (!WasRound)
                                        {
                                            foreach (GameObject s in Stavka)
                                            {
                                                Destroy(s);
                                            }
                                            Global.Balance += Global.BET;
                                            Global.BET = 0;
                                        }
                                        HideButton();
                                        break;
                                    // Each chip moves its value from the balance into the bet, but
                                    // only before a shuffle. Whether it can be afforded is handled
                                    // by which chip buttons are active.
                                    case "Fishka_1":
                                        if (!WasRound)
                                        {
                                            Global.BET += 1; 
                                            Global.Balance -= 1;
                                        }
                                        break;
                                    case "Fishka_5":
                                        if (!WasRound)
                                        {
                                            Global.BET += 5; 
                                            Global.Balance -= 5;
                                        }
                                        break;
                                    case "Fishka_10":
                                        if (!WasRound)
                                        {
                                            Global.BET += 10; 
                                            Global.Balance -= 10;
                                        }
                                        break;
                                    case "Fishka_50":
                                        if (!WasRound)
                                        {
                                            Global.BET += 50; 
                                            Global.Balance -= 50;
                                        }
                                        break;
                                    case "Fishka_100":
                                        if (!WasRound)
                                        {
                                            Global.BET += 100;
                                            Global.Balance -= 100;
                                        }
                                        break;
                                    case "Fishka_500":
                                        if (!WasRound)
                                        {
                                            Global.BET += 500;
                                            Global.Balance -= 500;
                                        }
                                        break;
                                    case "Fishka_1000":
                                        if (!WasRound)
                                        {
                                            Global.BET += 1000; 
                                            Global.Balance -= 1000;
                                        }
                                        break;
                                    case "Fishka_10000":
                                        if (!WasRound)
                                        {
                                            Global.BET += 10000; 
                                            Global.Balance -= 10000;
                                        }
                                        break;
                                    #endregion
			                    default:
			                      break;
                                }
                                //------ Отображаем ставку в 3D!
                                #region Прорисовка ставки
                                int BET = Global.BET;

                                // Runs after every case, so any tap that hits a collider redraws
                                // the bet as chips, largest values first.
                                foreach (GameObject s in Stavka)
                                {
                                    Destroy(s);
                                }
                                // Greedy split by chip value. A bet of 1565 becomes one 1000, one
                                // 500, one 50, one 10 and one 5.
                                int colichestvo = BET / 10000;
                                for (int i = 0; i < colichestvo; i++)
                                {
                                    // Each stack's height offset is (count − i) × 5, so the first
                                    // chip created sits highest. The 50-and-below stacks are
                                    // placed at z 40 rather than 0.
                                    GameObject Fishki = (GameObject)Instantiate(St10000, new Vector3(St10000.transform.localPosition.x, St10000.transform.localPosition.y + (colichestvo - i) * 5, 0), Quaternion.identity);
                                    Stavka.Add(Fishki);
                                }
                                BET -= 10000 * colichestvo;

                                colichestvo = BET / 1000;
                                for (int i = 0; i < colichestvo; i++)
                                {
                                    GameObject Fishki = (GameObject)Instantiate(St1000, new Vector3(St1000.transform.localPosition.x, St1000.transform.localPosition.y + (colichestvo - i) * 5, 0), Quaternion.identity);
                                    Stavka.Add(Fishki);
                                }
                                BET -= 1000 * colichestvo;

                                colichestvo = BET / 500;
                                for (int i = 0; i < colichestvo; i++)
                                {
                                    GameObject Fishki = (GameObject)Instantiate(St500, new Vector3(St500.transform.localPosition.x, St500.transform.localPosition.y + (colichestvo - i) * 5, 0), Quaternion.identity);
                                    Stavka.Add(Fishki);
                                }
                                BET -= 500 * colichestvo;

                                colichestvo = BET / 100;
                                for (int i = 0; i < colichestvo; i++)
                                {
                                    GameObject Fishki = (GameObject)Instantiate(St100, new Vector3(St100.transform.localPosition.x, St100.transform.localPosition.y + (colichestvo - i) * 5, 0), Quaternion.identity);
                                    Stavka.Add(Fishki);
                                }
                                BET -= 100 * colichestvo;

                                colichestvo = BET / 50;
                                for (int i = 0; i < colichestvo; i++)
                                {
                                    GameObject Fishki = (GameObject)Instantiate(St50, new Vector3(St50.transform.localPosition.x, St50.transform.localPosition.y + (colichestvo - i) * 5, 40), Quaternion.identity);
                                    Stavka.Add(Fishki);
                                }
                                BET -= 50 * colichestvo;

                                colichestvo = BET / 10;
                                for (int i = 0; i < colichestvo; i++)
                                {
                                    GameObject Fishki = (GameObject)Instantiate(St10, new Vector3(St10.transform.localPosition.x, St10.transform.localPosition.y + (colichestvo - i) * 5, 40), Quaternion.identity);
                                    Stavka.Add(Fishki);
                                }
                                BET -= 10 * colichestvo;

                                colichestvo = BET / 5;
                                for (int i = 0; i < colichestvo; i++)
                                {
                                    GameObject Fishki = (GameObject)Instantiate(St5, new Vector3(St5.transform.localPosition.x, St5.transform.localPosition.y + (colichestvo - i) * 5, 40), Quaternion.identity);
                                    Stavka.Add(Fishki);
                                }
                                BET -= 5 * colichestvo;

                                colichestvo = BET / 1;
                                for (int i = 0; i < colichestvo; i++)
                                {
                                    GameObject Fishki = (GameObject)Instantiate(St1, new Vector3(St1.transform.localPosition.x, St1.transform.localPosition.y + (colichestvo - i) * 5, 40), Quaternion.identity);
                                    Stavka.Add(Fishki);
                                }
                                BET -= 1 * colichestvo;

                                TotalBET.text = Global.BET.ToString();
                                TotalBalance.text = "Your balance: $ " + Global.Balance;
                                #endregion
                                // All chip buttons are re-enabled and then hidden by the same
                                // balance thresholds as in Awake, so after a win the higher chips
                                // come back.
                                f_1.SetActiveRecursively(true);
                                f_5.SetActiveRecursively(true);
                                f_10.SetActiveRecursively(true);
                                f_50.SetActiveRecursively(true);
                                f_100.SetActiveRecursively(true);
                                f_500.SetActiveRecursively(true);
                                f_1000.SetActiveRecursively(true);
                                f_10000.SetActiveRecursively(true);

                                if (Global.Balance < 10000)
                                {
                                    f_10000.SetActiveRecursively(false);
                                }
                                if (Global.Balance < 1000)
                                {
                                    f_1000.SetActiveRecursively(false);
                                }
                                if (Global.Balance < 500)
                                {
                                    f_500.SetActiveRecursively(false);
                                }
                                if (Global.Balance < 100)
                                {
                                    f_100.SetActiveRecursively(false);
                                }
                                if (Global.Balance < 50)
                                {
                                    f_50.SetActiveRecursively(false);
                                }
                                if (Global.Balance < 10)
                                {
                                    f_10.SetActiveRecursively(false);
                                }
                                if (Global.Balance < 5)
                                {
                                    f_5.SetActiveRecursively(false);
                                }
                                if (Global.Balance < 1)
                                {
                                    f_1.SetActiveRecursively(false);
                                }
                            #endregion
                            }
                    }
            }
        }
       }
    }
 }
