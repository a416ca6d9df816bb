/*
 * Gives each type T one shared instance in the static field Ins, built through T's parameterless
 * constructor.
 */
using UnityEngine;
using System;

public class Singleton <T>where T : class,new()
        {         
                public static  T Ins;
                static Singleton()
                {         
                 
                        // The static constructor runs once per closed generic type, before Ins is
                        // first read.
                        if (Ins == null) 
                         Ins = Activator.CreateInstance ( typeof(T)) as T;             
                }
		}
