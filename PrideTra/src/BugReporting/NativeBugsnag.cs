/*
 * Builds error reports as JSON and posts them to the Bugsnag notify endpoint. Report-wide data
 * lives in static JSON objects: Register fills device and notifier, SetUser and AddToTab fill user
 * and metaData, and the app setters fill app. Notify places these into a fresh payload holding one
 * event with one exception. It splits the stack-trace text into lines and parses each into a file,
 * line number and method frame, using one of three parsers chosen by the line's shape. Sending
 * runs as a coroutine on bugsnagGameObject, which must be assigned before Notify is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Networking;

namespace PrideTra.BugReporting
{
    class NativeBugsnag
    {
        /// <summary>
        /// Notify calls StartCoroutine on this object to run SendNotification, so it must be set
        /// first.
        /// </summary>
        public static Bugsnag bugsnagGameObject;

        /// <summary>
        /// The default endpoint; SetNotifyUrl replaces it for all later sends.
        /// </summary>
        private static string bugsnagApiUrl = "http://notify.bugsnag.com";
        private static string apiKey_;
        /// <summary>
        /// While empty, Notify uses its own context argument instead.
        /// </summary>
        private static string context = String.Empty;
        /// <summary>
        /// Maps each tab name to a JSONObject of attribute strings; it is attached to an event only
        /// when at least one tab exists.
        /// </summary>
        static readonly JSONObject metaData = new JSONObject();

        static readonly JSONObject user = new JSONObject();
        static readonly JSONObject device = new JSONObject();
        static readonly JSONObject notifier = new JSONObject();
        static readonly JSONObject app = new JSONObject();

        /// <summary>
        /// A missing key gives an empty string rather than a lookup on an absent key.
        /// </summary>
        static string GetValue(JSONObject jsonObject, string key)
        {
            if (!jsonObject.ContainsKey(key))
            {
                return string.Empty;
            }
            return jsonObject.GetString(key);
        }

        /// <summary>
        /// Uses Add only for a new key; an existing key is overwritten through the indexer.
        /// </summary>
        static void SetValue(JSONObject jsonObject, string key, string value)
        {
            if (!jsonObject.ContainsKey(key))
            {
                jsonObject.Add(key, value);
                return;
            }
            jsonObject[key] = value;
        }

        public static void SetApiKey(string key)
        {
            apiKey_ = key;
        }

        public static void SetContext(string newContext)
        {
            context = newContext;
        }

        public static void SetReleaseStage(string releaseStage)
        {
            app.Add("releaseStage", releaseStage);
        }

        public static void SetAppVersion(string version)
        {
            app.Add("version", version);
        }

        public static void SetNotifyUrl(string notifyUrl)
        {
            bugsnagApiUrl = notifyUrl;
        }

        public static void SetUser(string userId, string userName, string userEmail)
        {
            SetValue(user, "id", userId);
            SetValue(user, "name", userName);
            SetValue(user, "email", userEmail);
        }

        public static void SetNotifyReleaseStages(string releaseStages)
        {
            // not supported
        }

        public static void Register(string apiKey)
        {
            apiKey_ = apiKey;
            Register();
        }

        /// <summary>
        /// Notify reads device and notifier as they stand, so this should run before the first
        /// report.
        /// </summary>
        public static void Register()
        {
            device.Add("osVersion", Environment.OSVersion.ToString());
            notifier.Add("name", "Unity");
            notifier.Add("version", "0.2.0");
        }

        /// <summary>
        /// The tab name "user" writes into the user object, which goes out as the event's user
        /// field, not under metaData. Any other tab is created on first use. For example,
        /// AddToTab("game","level","3") and then AddToTab("game","level","4") leaves metaData as
        /// {"game":{"level":"4"}}.
        /// </summary>
        public static void AddToTab(string tabName, string attributeName, string attributeValue)
        {
            JSONObject tab;
            if (tabName == "user")
            {
                tab = user;
            }
            else
            {
                if (!metaData.ContainsKey(tabName))
                {
                    metaData.Add(tabName, new JSONObject());
                }
                tab = metaData.GetObject(tabName);
            }
            if (!tab.ContainsKey(attributeName))
            {
                tab.Add(attributeName, attributeValue);
                return;
            }
            tab[attributeName] = new JSONValue(attributeValue);
        }

        /// <summary>
        /// Only affects metaData, so attributes added under the "user" tab stay in place.
        /// </summary>
        public static void ClearTab(string tabName)
        {
            if (metaData.ContainsKey(tabName))
            {
                metaData.Remove(tabName);
            }
        }

        public static void LeaveBreadcrumb(string breadcrumb)
        {
            // not supported
        }

        public static void SetBreadcrumbCapacity(int capacity)
        {
            // not supported
        }

        public static void SetAutoNotify(bool notify)
        {
            // not supported
        }

        public static void Notify(string errorClass, string errorMessage, string severity, string context, string stackTrace, string groupingHash = null)
        {
            var payLoad = new JSONObject();
            payLoad.Add("apiKey", apiKey_);
            payLoad.Add("notifier", notifier);

            var events = new JSONArray();
            payLoad.Add("events", events);

            var evt = new JSONObject();
            events.Add(evt);

            evt.Add("payloadVersion", 2);
            // The parameter hides the static field, hence the qualified name. A context stored
            // with SetContext wins, and the argument is used only while the stored one is empty.
            evt.Add("context", string.IsNullOrEmpty(NativeBugsnag.context) ? context : NativeBugsnag.context);
            // With no groupingHash given, errorClass is used with spaces turned into underscores,
            // e.g. "Null Reference" becomes "Null_Reference".
            evt.Add("groupingHash", string.IsNullOrEmpty(groupingHash) ? errorClass.Replace(' ', '_') : groupingHash);
            evt.Add("severity", severity);
            evt.Add("user", user);
            evt.Add("device", device);

            var exceptions = new JSONArray();
            evt.Add("exceptions", exceptions);

            var exception = new JSONObject();
            exceptions.Add(exception);

            exception.Add("errorClass", errorClass);
            exception.Add("message", errorMessage);

            var stackTraceJSON = new JSONArray();
            exception.Add("stacktrace", stackTraceJSON);

            // Splitting only on '\n' leaves '\r' at line ends; each parser strips or tolerates it.
            String[] lines = stackTrace.Split('\n');
            foreach (var line in lines)
            {
                try
                {
                    if (string.IsNullOrEmpty(line))
                    {
                        continue;
                    }

                    var stackTraceLine = new JSONObject();
                    // Picks a parser by shape: text containing ":line" goes to
                    // TryParseStackTraceWithLine, text with " (at " goes to
                    // TryParseStackTraceWithAt, and anything else is kept as just a method name.
                    if (line.Contains(":line"))
                    {
                        TryParseStackTraceWithLine(stackTraceLine, line);
                    }
                    else if (line.Contains(" (at "))
                    {
                        TryParseStackTraceWithAt(stackTraceLine, line);
                    }
                    else
                    {
                        TryParseStackTraceStartingWithAt(stackTraceLine, line);
                    }
                    // Reached only when the parser did not throw. A line that fails part-way is
                    // dropped whole, since its partly filled object is never added.
                    stackTraceJSON.Add(stackTraceLine);
                }
                catch (Exception)
                {
                    // could not parse current line, continue
                }
            }

            // Guarantees at least one frame, with placeholder values, when every line was empty or
            // failed to parse.
            if (stackTraceJSON.Length == 0)
            {
                var stackTraceLine = new JSONObject();
                stackTraceJSON.Add(stackTraceLine);

                stackTraceLine.Add("file", "filename unknown");
                stackTraceLine.Add("lineNumber", 0);
                stackTraceLine.Add("method", "method unknown");
            }

            evt.Add("app", app);

            if (metaData.Keys.Count > 0)
            {
                evt.Add("metaData", metaData);
            }

            // The payload is turned into a string now, so later changes to the shared objects do
            // not alter this report.
            bugsnagGameObject.StartCoroutine(SendNotification(payLoad.ToString()));
        }

        /// <summary>
        /// Example: "Foo.Bar () (at C:\src\X.cs:42)" becomes "Foo.Bar () (at C/src/X.cs:42)". That
        /// gives method "Foo.Bar ()", file "C/src/X.cs" and lineNumber "42", stored as a string. A
        /// missing part throws an index error, which Notify catches.
        /// </summary>
        static void TryParseStackTraceWithAt(JSONObject stackTraceLine, string line)
        {
            // Dropping the colon after a drive letter leaves the line-number colon as the only ':'
            // in the file part, so the Split(':') below yields exactly file and line.
            line = line.Replace(@":\", @"\");
            line = line.Replace("\\", "/");
            line = line.Replace("\r", "");
            line = line.Replace("\n", "");

            var parts = line.Split(new string[] { " (at " }, StringSplitOptions.None);
            var file = parts[1].Split(':');

            stackTraceLine.Add("file", file[0]);
            stackTraceLine.Add("lineNumber", file[1].TrimEnd(')'));
            stackTraceLine.Add("method", parts[0]);
        }

        static void TryParseStackTraceStartingWithAt(JSONObject stackTraceLine, string line)
        {
            line = line.Replace(@":\", @"\");
            line = line.Replace("\\", "/");
            line = line.Replace("\r", "");
            line = line.Replace("\n", "");

            // The method starts after the first "at ", matched case-insensitively, or at index 0
            // when there is none; file and line stay empty and zero.
            var atStart = line.IndexOf("at ", StringComparison.OrdinalIgnoreCase);
            atStart = atStart >= 0 ? atStart + 3 : 0;

            stackTraceLine.Add("file", string.Empty);
            stackTraceLine.Add("lineNumber", 0);
            stackTraceLine.Add("method", line.Substring(atStart));
        }

        static void TryParseStackTraceWithLine(JSONObject stackTraceLine, string line)
        {
            var parts = line.Split(new string[] { ":line" }, StringSplitOptions.None);

            parts[0] = parts[0].Replace(@":\", @"\");
            parts[0] = parts[0].Replace("\\", "/");
            parts[0] = parts[0].Replace("\r", "");
            parts[0] = parts[0].Replace("\n", "");

            int atStart = parts[0].IndexOf("at ", StringComparison.OrdinalIgnoreCase) + 3;
            if (parts[0].Contains(" in "))
            {
                int inStart = parts[0].IndexOf(" in ", StringComparison.OrdinalIgnoreCase);

                stackTraceLine.Add("file", parts[0].Substring(inStart + 4));
                stackTraceLine.Add("lineNumber", int.Parse(parts[1]));
                stackTraceLine.Add("method", parts[0].Substring(atStart, inStart - atStart));

            }
            else
            {
                stackTraceLine.Add("file", string.Empty);
                stackTraceLine.Add("lineNumber", 0);
                stackTraceLine.Add("method", parts[0].Substring(atStart));
            }
        }

        /// <summary>
        /// In the editor or on mobile it waits one frame and only logs the payload. Otherwise it
        /// posts the payload once, and a failure is logged without a retry.
        /// </summary>
        static IEnumerator SendNotification(string payload)
        {
            if (Application.isEditor || Application.isMobilePlatform)
            {
                yield return null;
                UnityEngine.Debug.LogFormat("Would send notification to bugsnag: {0}", payload);
            }
            else
            {
                // The payload goes as raw UTF-8; Post(url, string) would send it form-encoded.
                using (var www = new UnityWebRequest(bugsnagApiUrl, "POST", new DownloadHandlerBuffer(),
                    new UploadHandlerRaw(System.Text.Encoding.UTF8.GetBytes(payload))))
                {
                    // Sets the content type, so the service reads the body as JSON.
                    www.SetRequestHeader("Content-Type", "application/json");
                    // Suspends the coroutine until the request finishes; the using block disposes
                    // the request after the error check.
                    yield return www.SendWebRequest();
                    if (!string.IsNullOrEmpty(www.error))
                    {
                        UnityEngine.Debug.LogFormat("Failed to notify bugsnag: {0}", www.error);
                    }
                }
            }
        }
    }
}
