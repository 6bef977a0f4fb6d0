/*
 * Sends player scores, play time and deletions to a web scoreboard, and reads back the player's
 * place and the top three names, balances and country flags. The post and delete methods sign each
 * request with an MD5 hex digest of name, UID and secretKey, then pass the URL to
 * InitWWWpostScore. GetPlace and GetTOP are coroutines, so the caller must run them with
 * StartCoroutine. Progress goes through the shared Global.SaveMode: save requests end in GoodSave
 * or NotGoodSave, and GetTOP ends in GoodLoad or NotGoodLoad.
 */
using UnityEngine;
using System.Collections;
using System.Security.Cryptography;
using System.Text;

public class ServerWork : MonoBehaviour 
{
	//Game option
	public string WSize;
	
	public string secretKey = "mySecretKey";
	
	public string addScoreUrl = "http://scores.example/CasinoAddScoreCountry.php";
	 
    public string addMoreUrl = "http://scores.example/CasinoMoreAddScore.php";
	
	public string DeleteScoreUrl = "http://scores.example/CasinoDeleteScore.php";
	
	public string CasinoAddDTUrl = "http://scores.example/CasinoAddDT.php";

	public string CasinoPlaceUrl = "http://scores.example/CasinoPlace.php";

	public string CasinoTop100nameUrl = "http://scores.example/CasinoTop100name.php";
	
	public string CasinoTop100balanceUrl = "http://scores.example/CasinoTop100balance.php";
	
	public string CasinoTop100countryUrl = "http://scores.example/CasinoTop100country.php";
	
	public exAtlas atlas;
	
	//InternetConnectAtStart
	public string internetAvailableText;
	
	public GUIText Text;
	//Top Data
	public exSpriteFont Place;
	
	public exSpriteFont TopName;
	public exSpriteFont TopBalance;
	
	public exSpriteFont TopName1;
	public exSpriteFont TopBalance1;
	
	
	public exSpriteFont TopName2;
	public exSpriteFont TopBalance2;
	
	public exSpriteFont TopName3;
	public exSpriteFont TopBalance3;
	
	public exSprite TopFlag1,TopFlag2,TopFlag3;
	
	void Start () 
	{
	}

	/// <summary>
	/// Shows the server's reply text as it is, or a dash if the request fails; it never changes
	/// Global.SaveMode.
	/// </summary>
	public IEnumerator GetPlace(int Balance)
    {
		Debug.Log("GetPlace");
		string HS_url;
		//Place
		HS_url = CasinoPlaceUrl + "?balance=" + Balance;
		
		WWW www;
		www = new WWW(HS_url);
		yield return www;
		if (www.error != null) 
		{
			Place.text = "Your place: -";
		}
		else 
		{
			Place.text = "Your place: " + www.text;
		}
   }
	
	/// <summary>
	/// Runs three requests in turn, each waiting for the one before to finish: names, then
	/// balances, then countries. Each reply is shown whole in its Top field, and its first three
	/// lines fill the numbered rows.
	/// </summary>
	public IEnumerator GetTOP(int Balance) // Запрашиваем топ результатов
    {
		Debug.Log("GetTOP");
		// Marks the load as pending. Only the country request sets the final state, so a failed
		// name or balance request can still end in GoodLoad.
		Global.SaveMode = SaveRegim.WaitSave;
		//Name
		string HS_url = CasinoTop100nameUrl + "?balance=" + Balance;
		
		WWW www;
		www = new WWW(HS_url);
		yield return www;
		if (www.error != null) 
		{
			TopName.text = "No Internet Connection.";
		}
		else 
		{
			TopName.text = www.text;
			// One player a line. Two more lines leave the rows empty when fewer than three play.
			string[] s = (www.text + "\n\n").Split('\n');
			TopName1.text = s[0];
			TopName2.text = s[1];
			TopName3.text = s[2];
		}
		//balance
		HS_url = CasinoTop100balanceUrl + "?balance=" + Balance;
		www = new WWW(HS_url);
		yield return www;
		if (www.error != null) 
		{
			TopBalance.text = "-";
		}
		else 
		{
			TopBalance.text = www.text;
			// Uses the same padding as the names: a reply "A\nB" splits into "A", "B", "", "", so
			// s[2] exists and row three shows "$ " alone.
			string[] s = (www.text + "\n\n").Split('\n');
			TopBalance1.text = "$ " + s[0];
			TopBalance2.text = "$ " + s[1];
			TopBalance3.text = "$ " + s[2];
		}
		//country
		HS_url = CasinoTop100countryUrl + "?balance=" + Balance;
		www = new WWW(HS_url);
		yield return www;
		if (www.error != null) 
		{
			Global.SaveMode = SaveRegim.NotGoodLoad;
		}
		else 
		{
			string[] s = (www.text + "\n\n").Split('\n');
			// Each country line must match the name of a scene object whose child sprite holds
			// that flag; a line with no matching object leaves the flag unchanged.
			GameObject CurrentCountry = GameObject.Find(s[0]);
			if (CurrentCountry != null)
			{
				exSprite flag = CurrentCountry.GetComponentInChildren<exSprite>();
				TopFlag1.SetSprite(atlas, flag.index);
			}
			
			CurrentCountry = GameObject.Find(s[1]);
			if (CurrentCountry != null)
			{
				exSprite flag = CurrentCountry.GetComponentInChildren<exSprite>();
				TopFlag2.SetSprite(atlas, flag.index);
			}
			
			CurrentCountry = GameObject.Find(s[2]);
			if (CurrentCountry != null)
			{
				exSprite flag = CurrentCountry.GetComponentInChildren<exSprite>();
				TopFlag3.SetSprite(atlas, flag.index);
			}
			
			Global.SaveMode = SaveRegim.GoodLoad;
			
		}
		
	}
	
	/// <summary>
	/// Marks a save as pending, builds the signed URL and starts the request. The outcome reaches
	/// Global.SaveMode later, not when this method returns.
	/// </summary>
	public void PostScore(string Playername, string UID, int balance, string country) 
	{
		Debug.Log("PostScore");
		Global.SaveMode = SaveRegim.WaitSave;
		MD5 md5 = new MD5CryptoServiceProvider();
		// The digest input is only the name, the UID and secretKey, while balance and country
		// travel outside it. Each of the 16 MD5 bytes becomes two lowercase hex digits, 32 in all.
		byte[] data = Encoding.Default.GetBytes(Playername + UID +  secretKey);
        byte[] result = md5.ComputeHash(data);
		
        string hexString = string.Empty;
        foreach (byte b in result)
            hexString += string.Format("{0:x2}", b);
		string highscore_url = addScoreUrl + "?name=" + WWW.EscapeURL(Playername) + "&uid=" + UID + "&balance=" + balance + "&country=" + country + "&hash=" + hexString;		
		StartCoroutine(InitWWWpostScore(highscore_url));
    }
	
	/// <summary>
	/// Unlike PostScore, it leaves Global.SaveMode unchanged until the request finishes.
	/// </summary>
	public void PostGameTime(string Playername, string UID, double minutes) 
	{
		Debug.Log("PostGameTime");
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] data = Encoding.Default.GetBytes(Playername + UID +  secretKey);
        byte[] result = md5.ComputeHash(data);
		
        string hexString = string.Empty;
        foreach (byte b in result)
            hexString += string.Format("{0:x2}", b);
		string highscore_url = CasinoAddDTUrl + "?name=" + WWW.EscapeURL(Playername) + "&uid=" + UID + "&dt=" + minutes + "&hash=" + hexString;		
		StartCoroutine(InitWWWpostScore(highscore_url));
    }
	
	public void PostMore(string Playername, string UID, int balance) 
	{
		Debug.Log("PostMore");
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] data = Encoding.Default.GetBytes(Playername + UID +  secretKey);
        byte[] result = md5.ComputeHash(data);
		
        string hexString = string.Empty;
        foreach (byte b in result)
            hexString += string.Format("{0:x2}", b);
		string highscore_url = addMoreUrl + "?name=" + WWW.EscapeURL(Playername) + "&uid=" + UID + "&balance=" + balance + "&hash=" + hexString;		
		StartCoroutine(InitWWWpostScore(highscore_url));
    }
	
	/// <summary>
	/// Shares the signature and the request coroutine with the post methods, so its outcome is also
	/// reported as GoodSave or NotGoodSave.
	/// </summary>
	public void DeleteScore(string Playername, string UID, int balance) 
	{
		Debug.Log("DeleteScore");
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] data = Encoding.Default.GetBytes(Playername + UID +  secretKey);
        byte[] result = md5.ComputeHash(data);
		
        string hexString = string.Empty;
        foreach (byte b in result)
            hexString += string.Format("{0:x2}", b);
		string highscore_url = DeleteScoreUrl + "?name=" + WWW.EscapeURL(Playername) + "&uid=" + UID + "&balance=" + balance + "&hash=" + hexString;		
		StartCoroutine(InitWWWpostScore(highscore_url));
    }
	
    public IEnumerator InitWWWpostScore(string highscore_url)
    {
		Debug.Log("InitWWWpostScore");
        // Appends a fixed extra parameter to every URL built by the four post methods.
        string HS_url = highscore_url + "&$level=3";
		
		WWW www;
		www = new WWW(HS_url);
		yield return www;
		if (www.error != null) 
		{
			// A request error gives NotGoodSave; any reply without an error counts as GoodSave,
			// whatever its text.
			Global.SaveMode = SaveRegim.NotGoodSave;
		}
		else 
		{
			Global.SaveMode = SaveRegim.GoodSave;
		}
   }
}
