/*
 * Keeps the player's nickname, country, id and balance in static fields shared by the whole game,
 * and persists them as one XML string in PlayerPrefs under "SavedScore". NewGame resets the
 * balance to 50 and the bet to 0, creates a fresh GUID, then saves. ReadScore overwrites fields
 * from the stored XML, and SaveScore rebuilds that XML from the fields and may post the score to a
 * server.
 */
using UnityEngine;
using System.Xml;


public class Global : MonoBehaviour {


    public static SaveRegim SaveMode = SaveRegim.WaitSave;
    public static bool ShowFlury;

    public static string NikName = "No Name";
    public static string Country = "NO COUNTRY";
    public static string UID=string.Empty;
    public static int Balance = 50;

    public static float step;

    public static bool CountryWasWrited;

    public static int BET = 0;

    public static System.DateTime DT;
    public static void NewGame()
    {
        Debug.Log("NewGame");
        Balance = 50;
        BET = 0;
        UID = System.Guid.NewGuid().ToString();
        SaveScore();
    }

    public static void ReadScore()
    {
        Debug.Log("ReadScore");
        // When nothing has been saved yet, this is an empty string, so the fields keep their
        // defaults.
        string MyList = PlayerPrefs.GetString("SavedScore");

        if (!string.IsNullOrEmpty(MyList))
        {

            XmlDocument xmlDoc = new XmlDocument(); // xmlDoc is the new xml document.
            xmlDoc.LoadXml(MyList);
            XmlNodeList nodeList = xmlDoc.DocumentElement.ChildNodes;


            // Element order does not matter, and an element that is absent leaves its field
            // unchanged.
            foreach (XmlNode node in nodeList)
            {

                if (node.Name == "NickName")
                {
                    NikName = node.Attributes["Name"].Value;
                }
                if (node.Name == "GamerCountry")
                {
                    Country = node.Attributes["Country"].Value;
                }
                if (node.Name == "GUID")
                {
                    UID = node.Attributes["UnicID"].Value;
                }
                if (node.Name == "BALANCE")
                {
                    // The attribute text is parsed as an integer, so "50" gives a balance of 50.
                    Balance = int.Parse(node.Attributes["MoneySumm"].Value);
                }
            }
        }
    }

    public static string TopListName;

    public static void SaveScore ()
    {
        Debug.Log ("SaveScore");

		XmlDocument doc = new XmlDocument();
		XmlNode docNode = doc.CreateElement ("GameScore");		
		XmlNode name = doc.CreateElement ("NickName");		
		XmlAttribute Name = doc.CreateAttribute ("Name");			
		Name.Value = NikName;		
		name.Attributes.Append (Name);
		docNode.AppendChild (name);		
		XmlNode GUid = doc.CreateElement ("GUID");		
		XmlAttribute UnicID = doc.CreateAttribute ("UnicID");		
		UnicID.Value = UID;		
		GUid.Attributes.Append (UnicID);
		docNode.AppendChild (GUid);
		XmlNode balance = doc.CreateElement ("BALANCE");
		XmlAttribute Balanca = doc.CreateAttribute ("MoneySumm");
		Balanca.Value = Balance.ToString ();
		balance.Attributes.Append (Balanca);
		docNode.AppendChild (balance);
		XmlNode country = doc.CreateElement("GamerCountry");
		XmlAttribute flag = doc.CreateAttribute("Country");
		flag.Value = Country;
		country.Attributes.Append (flag);
		docNode.AppendChild (country);
		doc.AppendChild (docNode);

		// Each save replaces the whole previous entry with the root GameScore element and its four
		// children.
		PlayerPrefs.SetString ("SavedScore", doc.InnerXml);

        // Posting is skipped for either default nickname, an empty name, or a name of one to six
        // spaces.
        if (NikName!="NoName" && NikName != "No Name"  && NikName != string.Empty && NikName != " " && NikName != "  " && NikName != "   " && NikName != "    " && NikName != "     " && NikName != "      ")
        {
            // This needs an object named "Stol" carrying a ServerWork component in the loaded
            // scene.
            GameObject.Find("Stol").GetComponent<ServerWork>().PostScore(NikName, UID, Balance, Country);
        }
    }
}
