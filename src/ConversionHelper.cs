/*
 * Static helpers that turn seconds into a timer string and turn escaped newlines in UI text into
 * real ones.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public static class ConversionHelper  {
  public static String floatToTimeString(float time) {
    TimeSpan t = TimeSpan.FromSeconds(time);
    // Milliseconds become hundredths, so 75.456 s gives 01:15.45; hours are not shown.
    int ms = t.Milliseconds / 10;
    return String.Format("{0:D2}:{1:D2}.{2:00}", t.Minutes, t.Seconds, ms);
  }

  public static Text UITextConverseNewLine(Text t) {
    t.text = t.text.Replace("\\n", "\n");
    return t;
  }
}
