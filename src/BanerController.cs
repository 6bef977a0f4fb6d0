using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps one banner on screen, replacing it with a fresh one every thirty seconds for as long as
/// this object lives.
/// </summary>
public class BanerController : MonoBehaviour {


		// Use this for initialization
		void Start () 
		{
				StartCoroutine(ShowBaner());
		}




		public  IEnumerator ShowBaner()
		{
				FlurryAndroid.showBanner ("Thimblerig", 0, 0);
				yield return new WaitForSeconds(30);
				FlurryAndroid.destroyBanner();
				// Starts a new coroutine instead of looping, so each cycle adds a frame of delay
				// but never ends on its own.
				StartCoroutine(ShowBaner());
		}

		// Update is called once per frame
		void Update ()
		{
				
		}
}
