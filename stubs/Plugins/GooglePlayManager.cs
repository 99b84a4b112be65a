// Stand-in for the sign-in and achievements service and its singleton base: a plain stand-in that prints and
// remembers the achievements it is asked to unlock.
using System.Collections.Generic;
using UnityEngine;

public class SA_Singleton<T> where T : new()
{
    public static readonly T instance = new T();
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
    public readonly List<string> unlocked = new List<string>();

    public void UnlockAchievement(string achievementId)
    {
        unlocked.Add(achievementId);
        Debug.Log("GooglePlayManager: achievement " + achievementId + " unlocked");
    }
}
