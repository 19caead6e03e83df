using UnityEngine;
using System;

public class ComponentCallPerformanceTest : MonoBehaviour {

    void Start()
    {
        int count = 1000;

        // renderer.material messes up the batching and causes a draw call to
        // be created. we cache it to compare apples to apples.
        Material mat = renderer.material;
        long time = 0;

        // DateTime ticks are 100-nanosecond units, so each logged value is the elapsed time in
        // those units.
        time = DateTime.Now.Ticks;

        // This loop goes through renderer.material on every call, while the second loop uses the
        // cached reference.
        for (int i = 0; i < count; i++)
        {
            renderer.material.GetColor("_Color");   
         }

         Debug.Log(DateTime.Now.Ticks - time);

         time = DateTime.Now.Ticks;

         for (int i = 0; i < count; i++)
         {
             mat.GetColor("_Color");
         }

         Debug.Log(DateTime.Now.Ticks - time);
    }

    void Update () {
        
    }
}
