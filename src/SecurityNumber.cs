/*
 * Holds rotating static keys and registries of Xint, Xfloat and Xbool values. Each frame it moves
 * the keys and then has every registered value read and written back. The lists are created in
 * Awake, so any Register call before then hits a null list.
 */
using UnityEngine;
using System.Collections.Generic;

public class SecurityNumber : MonoBehaviour {

    //DEFINE
    public static int key = 1000;
    public static long lKey = 1000;
    public static int boolKey = 1000;
    public const int TOTAL_INDEX = 4;

    //PUBLIC VARIABLES
    public static List<Xint> list_int;
    public static List<Xfloat> list_float;
    public static List<Xbool> list_bool;

    //PRIVATE
    private int i;
    private int keyChanger = 1;
    private int keyChangerLong = 1;


    public static void RegisterUnsearchableInt(Xint val)
    {
        list_int.Add(val);
    }

    public static void RegisterUnsearchableFloat(Xfloat val)
    {
        list_float.Add(val);
    }

    public static void RegisterUnsearchableBool(Xbool val)
    {
        list_bool.Add(val);
    }

    public static void MemoryControlDetective()
    {
        Debug.LogError("WARNING HACKING !!");
    }

	// Use this for initialization
    void Awake()
    {
        Init();
    }

	void Init () {
        list_int = new List<Xint>();
        list_float = new List<Xfloat>();
        list_bool = new List<Xbool>();

        // The keys are randomized per run; lKey starts equal to key.
        key = Random.Range(100, 500);
        keyChanger = Random.Range(10, 100);

        lKey = key;
        boolKey = Random.Range(1000, 4000);
	}
	
	// Update is called once per frame
	void Update () {

        // Flipping the step's sign each frame makes key alternate between two values. For example,
        // K=300 and step 40 give 260, 300, 260 and so on. lKey instead grows by 1 every frame.
        keyChanger *= -1;
        key += keyChanger;
        lKey += keyChangerLong;

        for (i = 0; i < list_int.Count; i++)
        {
            // Each value is read and then written back through Set after the key has already
            // changed this frame.
            list_int[i].Set(list_int[i].Get());
        }

        for (i = 0; i < list_float.Count; i++)
        {
            list_float[i].Set(list_float[i].Get());
        }

        for (i = 0; i < list_bool.Count; i++)
        {
            // Bools go through BlendValues instead of Get and Set.
            list_bool[i].BlendValues();
        }
	}
}
