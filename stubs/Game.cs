// Stand-in for the game's classes that the plug-in patches and reads. The game is not rebuilt: Player's Start
// and Update do nothing of their own.
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

public class Player
{
    public Transform render = new GameObject().transform;
    public Rigidbody2D rb = new Rigidbody2D { gameObject = new GameObject() };
    public bool canTakeDamage = true;
    public float idleSpeed;
    public float boostSpeed;
    public float boostCooldown;
    public float minBoostTime;
    public float maxBoostTime;

    // Not inlined, so that callers compiled before patching still reach the patches.
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Start()
    {
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Update()
    {
    }
}

// Set only while the editor is open.
public class EditorManager
{
    public static EditorManager inst;
}

public class DataManager
{
    public static DataManager inst = new DataManager();

    // The settings the game puts in, such as "IsArcade" and "ArcadeDifficulty".
    public Dictionary<string, object> Settings = new Dictionary<string, object>();

    public int GetSettingEnum(string name, int defaultValue)
    {
        return Settings.TryGetValue(name, out object value) ? (int)value : defaultValue;
    }

    public bool GetSettingBool(string name)
    {
        return Settings.TryGetValue(name, out object value) && (bool)value;
    }
}
