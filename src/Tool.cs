/*
 * Static random helpers: integer and float draws between two bounds, and a pick weighted by
 * percentages.
 */
using UnityEngine;
using System.Collections.Generic;

public class Tool : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public static int GetRandom(int min,int max)
    {
        if (min==max)
        {
            return min;
        }
        if (min>max)
        {
            // An XOR swap makes min the smaller bound.
            min = min ^ max;
            max = max ^ min;
            min = min ^ max;
        }
        int ans=min;
        // Draws from min up to 1000 times |max| and rejects values above max, so the result lies
        // in min to max inclusive. The loop repeats four times and keeps only the last draw.
        int tmx = System.Math.Abs(max) * 1000;
        for (int i=0;i<4;i++)
        {
            do
            {
                ans = UnityEngine.Random.Range(min, tmx);
            }
            while (ans > max);
        }
        return ans;
    }

    public static float GetRandom(float min, float max)
    {
        if (min == max)
        {
            return min;
        }
        if (min > max)
        {
            min = min + max;
            max = min - max;
            min = min - max;
        }
        float ans = min;
        float tmx = System.Math.Abs(max) * 1000;
        for (int i = 0; i < 4; i++)
        {
            do
            {
                ans = UnityEngine.Random.Range(min, tmx);
            }
            while (ans > max);
        }
        return ans;
    }

    public static int GetRandomByWeigt(List<int> weight,List<int> index)
    {
        if (weight.Count != index.Count || index.Count == 0)
        {
            return -1;
        }
        else if(index.Count==1)
        {
            return index[0];
        }
        // weight holds percentages walked in order. With weights 30 and 70 and a draw of 45, the
        // first is skipped (45 - 30 = 15) and index[1] is returned; a draw beyond the weight total
        // returns -1.
        int num = Tool.GetRandom(0, 99);
        for (int i = 0; i < weight.Count; i++)
        {
            if (num < weight[i])
            {
                return index[i];
            }
            else
            {
                num -= weight[i];
            }
        }
        return -1;
    }
}
