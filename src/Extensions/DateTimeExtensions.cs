/*
 * Turns a past DateTime into a short relative phrase such as "3 hours ago", measured against the
 * local clock from DateTime.Now.
 */
namespace BlazorWebApp.Core.Extensions
{
    public static class DateTimeExtensions
    {
        public static string ToReadableTime(this DateTime dateTime)
        {
            var timeDifference = System.DateTime.Now - dateTime;
            // Each branch truncates its total with an int cast, so 47 hours (1.96 days) gives "1
            // day ago". A future time gives a negative span and falls through to "just now".
            if (timeDifference.TotalDays >= 2)
                return $"{(int)timeDifference.TotalDays} days ago";
            if (timeDifference.TotalDays >= 1)
                return $"{(int)timeDifference.TotalDays} day ago";
            if (timeDifference.TotalHours >= 2)
                return $"{(int)timeDifference.TotalHours} hours ago";
            if (timeDifference.TotalHours >= 1)
                return $"{(int)timeDifference.TotalHours} hour ago";
            if (timeDifference.TotalMinutes >= 2)
                return $"{(int)timeDifference.TotalMinutes} minutes ago";
            if (timeDifference.TotalMinutes >= 1)
                return $"{(int)timeDifference.TotalMinutes} minute ago";
            return "just now";
        }
    }
}
