// Stand-ins for the outside services: ad network, app store billing, rating prompt and the phone's haptics.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Shows one ad at a time; it lasts Duration seconds of Engine.Ticked time, then reports it watched.</summary>
public static class AdNetwork
{
    public static bool HasAd = true;
    public static float Duration = 1f;
    private static Action _onClicked;
    private static Action<bool> _onFinished;
    private static float _left;

    static AdNetwork()
    {
        Engine.Ticked += dt =>
        {
            if (_onFinished == null || (_left -= dt) > 1e-4f)
            {
                return;
            }
            Action<bool> finished = _onFinished;
            _onFinished = null;
            _onClicked = null;
            finished(true);
        };
    }

    public static bool IsShowing => _onFinished != null;

    public static void Show(bool rewarded, Action onClicked, Action<bool> onFinished)
    {
        if (!HasAd)
        {
            onFinished(false);
            return;
        }
        _onClicked = onClicked;
        _onFinished = onFinished;
        _left = Duration;
    }

    /// <summary>The player taps the showing ad.</summary>
    public static void Click() => _onClicked?.Invoke();
}

/// <summary>Answers every purchase unpaid unless a test approved purchases.</summary>
public static class Billing
{
    public static readonly List<string> Requests = new List<string>();
    private static bool _approve;

    public static void ApprovePurchasesForTest(bool approve = true) => _approve = approve;

    public static void Purchase(string productId, Action<bool> onResult)
    {
        Requests.Add(productId);
        onResult(_approve);
    }
}

public static class AppRating
{
    public static int Requests;

    public static void Rate() => Requests++;
}

public enum ImpactFeedback { Light, Medium }

public static class Haptics
{
    public static readonly List<ImpactFeedback> Sent = new List<ImpactFeedback>();

    public static void Impact(ImpactFeedback f) => Sent.Add(f);
}
