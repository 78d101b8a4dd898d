/*
 * Provides static easing curves, one-decimal rounding, a fallback-to-zero integer lookup in string
 * dictionaries, and whole-degree sine and cosine read from 360-entry tables. The tables are filled
 * only when a MathDatas component runs Start, so Sin and Cos need that to have happened first. The
 * easing methods write to shared static scratch fields rather than locals.
 */
using UnityEngine;
using System.Collections.Generic;

public class MathDatas : MonoBehaviour {

    //DEFINE
    public enum EASING{ NONE, IN, OUT, INOUT }

    //PRIVATE
    private static float[] _sin;
    private static float[] _cos;

    //STATIC VARIABLES

    private static float _tmpFloat;
    private static float returnValue;
    
    public static float easeIn(float sec_p, float startValue_p, float moveValue_p, float easeValue_p, float totalSec_p)
    {
        // Normalized time to the power easeValue*2. For example, easeValue 1 at 1 of 2 seconds
        // gives 0.5^2 = 0.25, so the result is start plus a quarter of the move.
        _tmpFloat = sec_p / totalSec_p;
        return moveValue_p * Mathf.Pow(_tmpFloat, easeValue_p * 2) + startValue_p;
    }

    public static float easeOut(float sec_p, float startValue_p, float moveValue_p, float easeValue_p, float totalSec_p)
    {
        _tmpFloat = (sec_p / totalSec_p - 1);
        // Clamping to 0 keeps the value at start+move once sec passes totalSec.
        if (_tmpFloat > 0 ) _tmpFloat = 0;
        // At half time with easeValue 1: (-0.5)^2 = 0.25, so the result is start + 0.75*move.
        return -moveValue_p * (Mathf.Pow(_tmpFloat, easeValue_p * 2) - 1) + startValue_p;
    }

    public static float easeInOut(float sec_p, float startValue_p, float moveValue_p, float easeValue_p, float totalSec_p)
    {
        // Time is measured in half-durations, so values below 1 fall in the first half and values
        // from 1 to 2 in the second.
        _tmpFloat = sec_p / (totalSec_p * 0.5f);
        if (_tmpFloat < 1) returnValue = moveValue_p * 0.5f * Mathf.Pow(_tmpFloat, easeValue_p * 2) + startValue_p;
        else
        {
            // Shifting by 2 mirrors the curve into the second half. At 3/4 time: 1.5-2 = -0.5, and
            // -move*0.5*(0.25-2) = 0.875*move.
            _tmpFloat -= 2;
            returnValue = -moveValue_p * 0.5f * (Mathf.Pow(_tmpFloat, easeValue_p * 2) - 2) + startValue_p;
        }
        return returnValue;
    }

    public static float GetRoundOneDecimalPlace(float f_p)
    {
        // Example: 2.345 becomes 23.45, rounds to 23, and gives 2.3.
        return Mathf.Round(f_p * 10) * 0.1f;
    }

    public static int GetIntFromDic(Dictionary<string, string> dic, string index)
    {
        // A null dictionary, a missing key or an empty value yields 0, but non-numeric text makes
        // int.Parse throw.
        if(dic != null && dic.ContainsKey(index))
        {
            if (string.IsNullOrEmpty(dic[index])) return 0;
            return int.Parse(dic[index]);
        }
        return 0;
    }
    public static float Sin(int angle)
    {
        // Wraps the angle into 0..359 in 360-degree steps, so -30 reads entry 330.
        for (; angle < 0; angle += 360) { }
        for (; angle >= 360; angle -= 360) { }

        return _sin[angle];
    }

    public static float Cos(int angle)
    {
        for (; angle < 0; angle += 360) { }
        for (; angle >= 360; angle -= 360) { }

        return _cos[angle];
    }

    

    void Start()
    {
        Init();    
    }

    void Init()
    {
        _sin = new float[360];
        _cos = new float[360];

        for (int i = 0; i < 360; ++i)
        {
            _sin[i] = Mathf.Sin(i * Mathf.Deg2Rad);
            _cos[i] = Mathf.Cos(i * Mathf.Deg2Rad);
        }
    }
}
