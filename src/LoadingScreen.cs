using System.Collections;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Shows a random quote, then starts loading scene index 1 on the second frame so the screen
/// renders once before the load begins.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    Text textLoading;
    Text textPercentage;

    AsyncOperation async;
    bool starting = true;
    bool loading = false;


    private GameObject quotes;

    // Use this for initialization
    void Start()
    {
        textLoading = transform.gameObject.transform.GetChild(0).GetComponent<Text>();
        textPercentage = transform.gameObject.transform.GetChild(1).GetComponent<Text>();
        quotes = transform.gameObject.transform.GetChild(2).gameObject;
        // Random.Range with int bounds excludes the max, so the index is always a valid child; with
        // no quote children GetChild throws.
        quotes.transform.GetChild(UnityEngine.Random.Range(0, quotes.transform.childCount)).gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        // The first Update only clears starting, so the coroutine starts on the second frame and,
        // because loading is then set, only once.
        if (!loading && !starting)
        {
            StartCoroutine(LoadNewScene());
            loading = true;
        }
        else
        {
            starting = false;
            if (async != null)
            {
                // Square root eases the shown percentage upward, e.g. progress 0.25 shows 50 %.
                textPercentage.text = string.Format("{0:f0} %", 100f * Mathf.Sqrt(async.progress));
            }
            // Alpha ping-pongs between 0 and 1 each second to pulse the loading text.
            textLoading.color = new Color(textLoading.color.r, textLoading.color.g, textLoading.color.b, Mathf.PingPong(Time.time, 1f));
        }
    }

    IEnumerator LoadNewScene()
    {
        if (!loading)
        {
            async = Application.LoadLevelAsync(1);
        }
        while (!async.isDone)
        {
            yield return async;
        }
    }
}
