// Stand-in for the Fiksu marketing-analytics plug-in: each call logs one line.
using System.Globalization;
using UnityEngine;

public static class Fiksu
{
    public enum FiksuRegistrationEvent
    {
        EVENT1,
        EVENT2,
        EVENT3
    }

    public enum FiksuPurchaseEvent
    {
        EVENT1,
        EVENT2,
        EVENT3,
        EVENT4,
        EVENT5
    }

    /// <summary>
    /// In this stub the event is only written to the Unity log; the Fiksu plug-in sends it to its
    /// service.
    /// </summary>
    public static void UploadRegistration(FiksuRegistrationEvent registrationEvent)
    {
        Debug.Log("Fiksu: registration " + registrationEvent);
    }

    public static void UploadPurchase(FiksuPurchaseEvent purchaseEvent, double price, string currency)
    {
        Debug.Log("Fiksu: purchase " + purchaseEvent + " " + price.ToString(CultureInfo.InvariantCulture) + " " + currency);
    }
}
