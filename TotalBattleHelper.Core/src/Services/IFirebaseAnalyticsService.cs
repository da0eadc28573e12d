/*
 * Declares analytics logging: events named by an id, either bare, with one named string parameter,
 * or with a dictionary of string parameters, plus a separate call for error messages.
 */
using System.Collections.Generic;

namespace TotalBattleHelper.Core.Services
{
    public interface IFirebaseAnalyticsService
    {
        void LogEvent(string eventId);

        void LogEvent(string eventId, string paramName, string value);

        void LogEvent(string eventId, IDictionary<string, string> parameters);

        void LogError(string message);
    }
}
