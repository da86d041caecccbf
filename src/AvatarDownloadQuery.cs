using UnityEngine;
using System.Collections;
using com.playGenesis.VkUnityPlugin;
using Facebook.MiniJSON;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using SmartLocalization;

/// <summary>
/// Loads avatar images one after another into their Image components, in the order they were
/// queued.
/// </summary>
public class AvatarDownloadQuery
{
    public class QueryElement
    {
        public string url;
        public Image image;
    }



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


    public void Run(MonoBehaviour mb)
    {

        status = Status.InProgress;
        counter = 0;
        mb.StartCoroutine(Update());
    }



    public void Stop(MonoBehaviour mb)
    {
        status = Status.Canceled;
        counter = 0;
        // Update() here creates a new iterator, so the running one keeps going; it is the Canceled
        // status that ends it after its current download.
        mb.StopCoroutine(Update());
    }



    public IEnumerator Update()
    {
        if (status == Status.Completed || status == Status.Canceled)
            yield break;

        if (status == Status.InProgress)
        {
            while (counter < query.Count)
            {
                WWW www = new WWW(query[counter].url);
                yield return www;
                // Checked after every download, so a cancel takes effect between images rather
                // than during one.
                if (status == Status.Canceled)
                    yield break;
                Sprite spr = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f), 100f);
                query[counter].image.sprite = spr;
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
