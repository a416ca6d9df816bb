/*
 * Returns a new empty Sprite for any name, without using the name.
 */
using UnityEngine;

public class imagemanagetr
{
   public static Sprite GetSprite(string name )
    {
        Sprite sp = new Sprite();
        return sp;
    }
}
