// Stands in for LeanCloud.AVCloud (LeanCloud .NET SDK) and the game's one cloud function, GetVSUser, run over the backend folder's players.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace LeanCloud
{
    public static class AVCloud
    {
        public static Task<T> CallFunctionAsync<T>(string name, IDictionary<string, object> parameters)
        {
            return AVStore.Run(() =>
            {
                if (name != "GetVSUser")
                {
                    throw new AVException(AVException.ErrorCode.ScriptError, "Cloud function not found: " + name);
                }
                return (T)AVStore.ConvertTo(GetVSUser(parameters ?? new Dictionary<string, object>()), typeof(T));
            });
        }

        /// <summary>
        /// Up to "count" (default 1) players other than "objectId" and "prevId" that have uploaded a base, nearest to "level" first;
        /// players at the same distance take turns: the first one whose id comes after prevId, wrapping round.
        /// Each is a dictionary of its stored fields plus "objectId", "createdAt" and "updatedAt" (no password). Empty when there is none.
        /// </summary>
        private static List<object> GetVSUser(IDictionary<string, object> parameters)
        {
            string self = Param(parameters, "objectId");
            string prevId = Param(parameters, "prevId");
            int level = ParamInt(parameters, "level", 1);
            int count = Math.Max(1, ParamInt(parameters, "count", 1));
            return AVStore.LoadAll(AVUser.UserClass)
                .Select(record =>
                {
                    var user = new AVUser();
                    user.LoadRecord(record);
                    return user;
                })
                .Where(user => user.ObjectId != self && user.ObjectId != prevId
                               && user.ContainsKey("buildingdata") && user.ContainsKey("teamdata") && user.ContainsKey("techdata"))
                .OrderBy(user => Math.Abs((user.ContainsKey("level") ? user.Get<int>("level") : 1) - level))
                .ThenBy(user => prevId != null && string.CompareOrdinal(user.ObjectId, prevId) < 0 ? 1 : 0)
                .ThenBy(user => user.ObjectId, StringComparer.Ordinal)
                .Take(count)
                .Select(user => (object)user.ToDictionary())
                .ToList();
        }

        private static string Param(IDictionary<string, object> parameters, string key)
        {
            object value;
            return parameters.TryGetValue(key, out value) && value != null ? Convert.ToString(value, CultureInfo.InvariantCulture) : null;
        }

        private static int ParamInt(IDictionary<string, object> parameters, string key, int fallback)
        {
            int value;
            return int.TryParse(Param(parameters, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : fallback;
        }
    }
}
