/*
 * Static helpers: one measures the main camera's visible world area, the other returns a shuffled
 * inclusive integer range.
 */
using UnityEngine;
using System;

public class MathUitl
{
    
    public static  Vector2  getSceenWidthAndHeight()
    {
        // Uses the world origin's depth, so width and height are the visible extent on the plane
        // at that distance from the camera.
        float z= Camera.main.WorldToViewportPoint(Vector3.zero).z;
        Vector3 mins=Camera.main.ViewportToWorldPoint(new Vector3(0, 0, z));
        Vector3 maxs = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, z));
       
        float  width = maxs.x - mins.x;
        float height = maxs.y - mins.y;
       
        return new Vector2(width, height);
    }

    
    public static  int[] BuildRandomSequence(int low ,  int high )
    {
        int rand_index= 0;
        int mid = 0;
        if(low> high)
        {
            mid = low ;
            low = high ;
            high = mid;
        }
       
        int[] arr = new int[high - low+1];
       
        for (int  i=low; i<=high; i++)                 
        {
                arr[i - low] = i;
            
        }

        // Fisher-Yates shuffle; Random.Range with int arguments excludes the max, so index+1 lets
        // an element stay put. Reversed bounds were swapped first, so (5,3) shuffles 3,4,5.
        for (int index = arr.Length - 1; index > 0; index--)                
            {

                rand_index = UnityEngine.Random.Range( 0 , index+1);
                    mid=arr[index];
                    arr[index] = arr[rand_index];
                    arr[rand_index] = mid;

            }

            return arr;
       
      
    }
}
