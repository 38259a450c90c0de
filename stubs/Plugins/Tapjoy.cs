// Stand-in for the Tapjoy offer-wall plug-in (TapjoyPlugin). Our own small stand-in written from the game's calls, not Tapjoy's code.
using System;
using UnityEngine;

public static class TapjoyPlugin
{
#pragma warning disable 67 // never raised here: there is no server
    public static event Action connectCallSucceeded;
    public static event Action connectCallFailed;
    public static event Action getTapPointsFailed;
    public static event Action awardTapPointsFailed;
    public static event Action<int> tapPointsEarned;
#pragma warning restore 67
    public static event Action<int> getTapPointsSucceeded;
    public static event Action<int> spendTapPointsSucceeded;
    public static event Action spendTapPointsFailed;
    public static event Action awardTapPointsSucceeded;

    static int points;

    public static void ShowOffers()
    {
        Debug.Log("Tapjoy: the offer wall would open here (none in this build; nothing is earned)");
    }

    public static void GetTapPoints()
    {
        getTapPointsSucceeded?.Invoke(points);
    }

    // Raises spendTapPointsSucceeded with the balance left.
    public static void SpendTapPoints(int amount)
    {
        if (amount > points)
        {
            spendTapPointsFailed?.Invoke();
            return;
        }
        points -= amount;
        spendTapPointsSucceeded?.Invoke(points);
    }

    // For tests only (the game never calls it): points earned on the offer wall.
    public static void AwardTapPoints(int amount)
    {
        points += amount;
        awardTapPointsSucceeded?.Invoke();
    }

    public static void AppPause()
    {
    }

    public static void AppResume()
    {
    }
}
