/*
 * Keeps the first instance and destroys the objects of later duplicates. The static helper loads
 * and instantiates an equip animator by number.
 */
using UnityEngine;

public class ResourceManager : MonoBehaviour
{



    #region variables


    private static ResourceManager instance;



    #endregion

    #region Unity Method

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }


    #endregion



    #region
    public static tk2dSpriteAnimator GetResourceEquipAnimation(int equipNum_p){
        // The number is padded to two digits, so 7 loads "Equips/Zombie_equip07".
        return Instantiate(Resources.Load("Equips/" + string.Format("Zombie_equip{0:D2}", equipNum_p), typeof(tk2dSpriteAnimator))) as tk2dSpriteAnimator;
    }

    #endregion



}
