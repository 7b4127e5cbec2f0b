// Stand-in for the Umeng Analytics SDK (Umeng.Analytics, Umeng.GA): records each event (name, parameters) in memory and logs it.
using System.Collections.Generic;
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        /// <summary>Every recorded call: event name, then its label or parameters, or null (tests read it).</summary>
        public static readonly List<KeyValuePair<string, string>> Events = new List<KeyValuePair<string, string>>();

        static Analytics()
        {
            Host.OnReset += () => Events.Clear();
        }

        protected static void Record(string name, string parameters)
        {
            Events.Add(new KeyValuePair<string, string>(name, parameters));
            Debug.Log("[Umeng] " + name + (parameters == null ? "" : " " + parameters));
        }

        public static void Start()
        {
        }

        public static void SetLogEnabled(bool value)
        {
        }

        public static void Event(string eventId)
        {
            Record(eventId, null);
        }

        public static void Event(string eventId, string label)
        {
            Record(eventId, label);
        }

        public static void PageBegin(string pageName)
        {
            Record("PageBegin", pageName);
        }

        public static void PageEnd(string pageName)
        {
            Record("PageEnd", pageName);
        }
    }

    /// <summary>The game-analytics calls; recorded under their method names.</summary>
    public class GA : Analytics
    {
        /// <summary>Values come from casts of the caller's ints; none is named.</summary>
        public enum BonusSource
        {
        }

        public static void ProfileSignIn(string userId)
        {
            Record("ProfileSignIn", userId);
        }

        public static void SetUserLevel(int level)
        {
            Record("SetUserLevel", level.ToString());
        }

        public static void StartLevel(string level)
        {
            Record("StartLevel", level);
        }

        public static void FinishLevel(string level)
        {
            Record("FinishLevel", level);
        }

        public static void Use(string item, int amount, double price)
        {
            Record("Use", item + "," + amount + "," + price);
        }

        public static void Pay(double cash, int source, double coin)
        {
            Record("Pay", cash + "," + source + "," + coin);
        }

        public static void Bonus(double coin, BonusSource source)
        {
            Record("Bonus", coin + "," + (int)source);
        }
    }
}
