/*
 * Handles the three buttons of a rating prompt; each moves the panel to position index 1, and two
 * set the rated flag.
 */
using UnityEngine;

public class RateUsScript : MonoBehaviour
{
    public AnimateTweenUsingPositionArray self;

    public void OnYes()
    {
        Application.OpenURL("market://details?id=com.example.app");
        PreferenceManager.HasRatedUs = true;
        // Rating adds a 30-coin reward.
        PreferenceManager.incrementPlayerCoins(30);
        self.MoveToPostion(1, false, 0F);
    }

    public void OnMayBe()
    {
        // Leaves HasRatedUs unchanged, unlike the other two handlers.
        self.MoveToPostion(1, false, 0F);
    }

    public void OnDontShow()
    {
        PreferenceManager.HasRatedUs = true;
        self.MoveToPostion(1, false, 0F);
    }
}
