/*
 * Coroutines that fade a UI Text's alpha linearly over a duration in seconds, either 0 to 1 or 1
 * to 0. The caller must start them with StartCoroutine. Each sets the exact end alpha, then calls
 * onComplete if one was given.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FadeObject
 {
      public static IEnumerator TextFadeIn(Text text, float duration, Action onComplete)
     {
         Color textColor = text.color;
         textColor.a = 0;
         text.color = textColor;

         // Alpha changes by deltaTime/duration per frame: with duration 2 at 60 fps that is about
         // 0.0083 per frame, or roughly 120 frames. The last step can overshoot, which the
         // assignment after the loop corrects.
         while (textColor.a < 1.0f)
         {
             textColor.a += Time.deltaTime / duration;
             text.color = textColor;
             yield return null;
         }

         textColor.a = 1;
         text.color = textColor;

         if(onComplete != null)
         {
             onComplete();
         }
     }

     public static IEnumerator TextFadeOut(Text text, float duration, Action onComplete)
     {
         Color textColor = text.color;
         textColor.a = 1;
         text.color = textColor;

         while (textColor.a > 0.0f)
         {
             textColor.a -= Time.deltaTime / duration;
             text.color = textColor;
             yield return null;
         }

         textColor.a = 0;
         text.color = textColor;
         if(onComplete != null)
         {
             onComplete();
         }
     }   

 }
