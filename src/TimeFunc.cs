/*
 * Converts a time span to whole days, counting any leftover part of a day after the first as one
 * more day.
 */
using System;
using Mono.Xml;
using System.Security;
using UnityEngine;
using UnityEngine.UI;

public class TimeFunc
{
	
	public static int GetSubtractDays(TimeSpan ts)
	{
		int days = ts.Days;
		int hours = ts.Hours;
		int minutes = ts.Minutes;
		int seconds = ts.Seconds;
	
		Debug.Log(days + "days , " + hours + "hours , " + minutes + "minutes , " + seconds);
		// A span under a day gives 0, even at 23 hours. Two days and 5 seconds gives 3, and
		// exactly two days gives 2.
		if (days == 0)
		{
			return 0;
		}
		else
		{
			if (hours > 0)
			{
				return days + 1;
			}
			else
			{
				if (minutes > 0)
				{
					return days + 1;
				}
				else
				{
					if (seconds > 0)
					{
						return days + 1;
					}
					else
					{
						return days;
					}
				}
			}
		}
	}
	
}
