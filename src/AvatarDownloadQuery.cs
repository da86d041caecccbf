/*
 * Downloads avatar images one after another and puts each into its UI Image. Callers fill the
 * queue with AddToQuery, then Run starts the Update coroutine on a given MonoBehaviour. Run, Stop
 * and the coroutine share counter and status, and Stop cancels the work. A failed download leaves
 * its image as it was.
 */
using UnityEngine;
using System.Collections;
using com.playGenesis.VkUnityPlugin;
using Facebook.MiniJSON;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using SmartLocalization;

public class AvatarDownloadQuery
{
    public class QueryElement
    {
        public string url;
        public Image image;
    }



    /// <summary>
    /// Index of the next queue element to download. Run and Stop both reset it to 0, so a new Run
    /// starts again from the first element.
    /// </summary>
    private int counter = 0;


    private List<QueryElement> query = new List<QueryElement>();


    public void ClearQuery()
    {
        query.Clear();
    }


    public void AddToQuery(QueryElement e)
    {
        query.Add(e);
    }


    Status status = Status.NotStarted;
    private IEnumerator routine;


    public void Run(MonoBehaviour mb)
    {

        status = Status.InProgress;
        counter = 0;
        routine = Update();
        mb.StartCoroutine(routine);
    }



    public void Stop(MonoBehaviour mb)
    {
        status = Status.Canceled;
        counter = 0;
        if (routine != null)
        {
            mb.StopCoroutine(routine);
        }
    }



    public IEnumerator Update()
    {
        if (status == Status.Completed || status == Status.Canceled)
            yield break;

        if (status == Status.InProgress)
        {
            // Count is read on each pass, so elements added while the loop runs are still
            // downloaded, and ClearQuery ends the loop.
            while (counter < query.Count)
            {
                WWW www = new WWW(query[counter].url);
                yield return www;
                // Checked after every download as well; Stop also stops this coroutine itself.
                if (status == Status.Canceled)
                    yield break;
                // A failed download leaves the image as it is.
                if (String.IsNullOrEmpty(www.error))
                {
                    // The sprite covers the whole texture, with its pivot at the center (0.5, 0.5)
                    // and 100 pixels per unit.
                    Sprite spr = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f), 100f);
                    query[counter].image.sprite = spr;
                }
                www.Dispose();
                counter++;
            }
            status = Status.Completed;
        }


        yield break;
    }



    public enum Status
    {
        NotStarted,
        InProgress,
        Completed,
        Canceled
    }
}
