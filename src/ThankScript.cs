/*
 * Tries to show a full-screen ad, then quits the application three seconds after the scene starts.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ThankScript : MonoBehaviour
{
    void Start()
    {
		Debug.Log("Eerr");
        // Ad errors are discarded so the quit timer still starts.
        try
        {
            MyAdvertisement.ShowFullNormal();
        }catch(Exception)
        {
        }
        StartCoroutine(QuitThank());
    }

    IEnumerator QuitThank()
    {
        yield return new WaitForSeconds(3f);
        Application.Quit();
    }

  
}
