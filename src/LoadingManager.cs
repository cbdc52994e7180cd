/*
 * Registers a callback with GBNHZinit on Awake. When it fires, the callback writes LANRIDORCloud
 * data to file and then loads build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour
{
    private void Awake()
    {
        GBNHZinit.AddOnLoadListener(OnAdsLoaded);
    }

    void OnAdsLoaded(bool check)
    {
        LANRIDORCloud.WriteAllToFile();
        SceneManager.LoadScene(1);
    }

    private void OnDestroy()
    {
        {
            // Undoes the Awake registration.
            GBNHZinit.RemoveOnLoadListener(OnAdsLoaded);
        }
    }
}
