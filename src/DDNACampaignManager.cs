/*
 * Sends DeltaDNA engagement requests at boot, loading-screen and resume points, then routes each
 * reply by its shape. A reply with a heading is a message: its TSON body is lowercased and parsed,
 * then passed either to IAPSaleManager for sales or to the timed-event handling here. A reply with
 * parameters overwrites server variables keyed by ServerVarTypes. Init must run first, since it
 * fills both dictionaries with defaults and registers the sale manager's save handlers. The
 * lifecycle methods choose which decision points fire.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

public class DDNACampaignManager
{
    /// <summary>
    /// Shared by timed-event and sale end dates: TryParseDateTime accepts only this exact pattern,
    /// with a 24-hour clock and seconds, and both debug generators write their dates with it.
    /// </summary>
    public const string c_dateFormat = "yyyy-MM-dd HH:mm:ss";


    private static PTModuleLog s_Log = PTModuleLog.Create("CampaignManager");
    /// <summary>
    /// Each member's ToString() is sent as the decision point name in RequestEngagement, so
    /// renaming a member changes the name sent to DeltaDNA.
    /// </summary>
    public enum DecisionPoints
    {
        RefreshIAPs,
        RefreshShopUILayout,
        RefreshBroadSale,
        RefreshTargetedSale,
        RefreshSalesKillSwitch,
        RefreshTimedEvents,
        RefreshTimedEventKillSwitch,
        Example1,
        Example2,
    }
    /// <summary>
    /// Parameter keys from the server are matched to these names ignoring case, and each name is
    /// also the name given to its ServerVariable in Init.
    /// </summary>
    public enum ServerVarTypes
    {
        currencyIAPSet,
        shopLayoutCurrencies,
        reloadRate_example,
        string_example
    }
    /// <summary>
    /// The eventname value of a timed-event message is matched to these names ignoring case.
    /// </summary>
    public enum TimedEventTypes
    {
        GWPhotoComp,
    }

    /// <summary>
    /// Created on the first GetInstance call and shared from then on.
    /// </summary>
    private static DDNACampaignManager s_instance = null;

    /// <summary>
    /// Replaced wholesale by Init; until then both dictionaries are empty, so TryGetServerVariable
    /// returns false and every parameter key is logged as unhandled.
    /// </summary>
    private Dictionary<ServerVarTypes, ServerVariable> m_serverVarsDict = new Dictionary<ServerVarTypes, ServerVariable>();
    private Dictionary<TimedEventTypes, ServerTimedEvent> m_timedEventsDict = new Dictionary<TimedEventTypes, ServerTimedEvent>();

    public static DDNACampaignManager GetInstance()
    {
        if (s_instance == null)
        {
            s_instance = new DDNACampaignManager();
        }

        return s_instance;
    }


    /// <summary>
    /// Rebuilds both dictionaries with default values, so calling it again resets every variable
    /// and event to its default. If a constructor throws, the exception is swallowed and the
    /// earlier dictionary stays assigned.
    /// </summary>
    public void Init()
    {
        try
        {
            m_serverVarsDict = new Dictionary<ServerVarTypes, ServerVariable>()
            {
                { ServerVarTypes.currencyIAPSet, new ServerVariable(ServerVarTypes.currencyIAPSet.ToString(), FreebladeIAPs.CurrencyIAPSets.GroupA)},
                { ServerVarTypes.shopLayoutCurrencies, new ServerVariable(ServerVarTypes.shopLayoutCurrencies.ToString(), UIScreen_ShopPackDetails.ShopLayoutModes.StandardScroll)},
                { ServerVarTypes.reloadRate_example, new ServerVariable(ServerVarTypes.reloadRate_example.ToString(), 1)},
                { ServerVarTypes.string_example, new ServerVariable(ServerVarTypes.string_example.ToString(), "default")},
            };
        }
        catch (System.Exception)
        {
        }

        try
        {
            m_timedEventsDict = new Dictionary<TimedEventTypes, ServerTimedEvent>()
            {
                { TimedEventTypes.GWPhotoComp, new ServerTimedEvent(TimedEventTypes.GWPhotoComp.ToString())}
            };
        }
        catch (System.Exception)
        {
        }

        // Registers the sale manager's load and save handlers, so saved sales can be restored on
        // the next load.
        IAPSaleManager.GetInstance().Init();
    }

    /// <summary>
    /// Returns false and leaves refValue untouched when the variable is unknown; otherwise the
    /// result and the conversion come from ServerVariable.GetValueAsType.
    /// </summary>
    public bool TryGetServerVariable<T>(ServerVarTypes serverVariable, ref T refValue) where T : IConvertible
    {
        if (m_serverVarsDict.ContainsKey(serverVariable))
        {
            ServerVariable varFound = m_serverVarsDict[serverVariable];
            return varFound.GetValueAsType<T>(ref refValue);
        }
        return false;
    }

    public bool IsServerTimedEventActive(TimedEventTypes timedEventType)
    {
        TimeSpan timeRemaining;
        return IsServerTimedEventActive(timedEventType, out timeRemaining);
    }
    public bool IsServerTimedEventActive(TimedEventTypes timedEventType, out TimeSpan timeRemaining)
    {
        string stringValue;
        return IsServerTimedEventActive(timedEventType, out timeRemaining, out stringValue);
    }
    /// <summary>
    /// The two shorter overloads forward here and discard the extra outputs. For an event not in
    /// the dictionary, timeRemaining is TimeSpan.MinValue, stringValue is empty and the result is
    /// false.
    /// </summary>
    public bool IsServerTimedEventActive(TimedEventTypes timedEventType, out TimeSpan timeRemaining, out string stringValue)
    {
        timeRemaining = TimeSpan.MinValue;
        stringValue = string.Empty;
        if (m_timedEventsDict.ContainsKey(timedEventType))
        {
            ServerTimedEvent eventFound = m_timedEventsDict[timedEventType];
            timeRemaining = eventFound.TimeRemaining;
            eventFound.GetValueAsType<string>(ref stringValue);
            return eventFound.EventIsActive;
        }
        return false;
    }
    /// <summary>
    /// Ends every known event at once; reached from a message whose heading holds both kill and
    /// events.
    /// </summary>
    public void KillAllTimedEvents()
    {
        foreach (KeyValuePair<TimedEventTypes, ServerTimedEvent> item in m_timedEventsDict)
        {
            item.Value.EndEventNow();
        }
    }
    /// <summary>
    /// Ends each event whose time remaining is zero or less, so expired events are closed locally
    /// without waiting for a server message.
    /// </summary>
    public void RefreshTimedEvents()
    {
        foreach (KeyValuePair<TimedEventTypes, ServerTimedEvent> item in m_timedEventsDict)
        {
            if (item.Value.TimeRemaining.TotalSeconds <= 0.0)
            {
                item.Value.EndEventNow();
            }
        }
    }

    /// <summary>
    /// The Conditional attribute removes calls to this method unless PT_DEBUG is defined.
    /// </summary>
    [System.Diagnostics.Conditional("PT_DEBUG")]
    public void DEBUG_GenFakeGWPhotoEvent()
    {
        // This is 23:59 on the current UTC date, the next midnight minus one minute: a device time
        // of 14:30 UTC gives 23:59 the same day.
        DateTime tonightMidnightUTC = PTAntiCheatTime.GetDeviceDateTimeUTC().Date.AddDays(1).AddMinutes(-1);
        string testMessage = "EventName:" + TimedEventTypes.GWPhotoComp + "\nEndDate:" + tonightMidnightUTC.ToString(c_dateFormat);
        // Lowercased to match the real path, where ProcessMessageResponse lowercases message
        // bodies and the parser looks up lowercase keys such as eventname and enddate.
        ProcessTimedEventMessage(testMessage.ToLower());
    }

    /// <summary>
    /// Boot fires all three groups. Loading screens skip the shop layout refresh, and resuming
    /// skips the IAP and kill-switch refreshes.
    /// </summary>
    public void OnBoot()
    {
        OnBootOrEnterLoadingScreen();
        OnBootOrResumeGame();
        OnBootLoadOrResume();
    }
    public void OnEnterLoadingScreen()
    {
        OnBootOrEnterLoadingScreen();
        OnBootLoadOrResume();
    }
    public void OnResumeApp()
    {
        OnBootOrResumeGame();
        OnBootLoadOrResume();
    }
    /// <summary>
    /// Re-requests only the timed-events decision point, without the local expiry pass that
    /// OnBootLoadOrResume runs first.
    /// </summary>
    public void DEV_DeveloperRefresh()
    {
        DecisionPointHit(DecisionPoints.RefreshTimedEvents);
    }

    private void OnBootOrEnterLoadingScreen()
    {
        DecisionPointHit(DecisionPoints.RefreshIAPs);
        DecisionPointHit(DecisionPoints.RefreshSalesKillSwitch);
        DecisionPointHit(DecisionPoints.RefreshTimedEventKillSwitch);
    }
    private void OnBootOrResumeGame()
    {
        DecisionPointHit(DecisionPoints.RefreshShopUILayout);
    }
    /// <summary>
    /// The local RefreshTimedEvents pass runs before the server request, so an event whose time has
    /// run out is ended before the reply arrives; ProcessTimedEventMessage leaves events that still
    /// report active untouched.
    /// </summary>
    private void OnBootLoadOrResume()
    {
        DecisionPointHit(DecisionPoints.RefreshBroadSale);
        DecisionPointHit(DecisionPoints.RefreshTargetedSale);
        RefreshTimedEvents();
        DecisionPointHit(DecisionPoints.RefreshTimedEvents);
    }
    /// <summary>
    /// Shows the handler pattern: after a parameters reply, the handler learns whether
    /// reloadRate_example changed and receives its ServerVariable.
    /// </summary>
    public void Example_DecisionPointWithHandler(Action<bool, ServerVariable> handler)
    {
        DecisionPointHit(DecisionPoints.Example1, null, handler, ServerVarTypes.reloadRate_example);
    }
    public void Example_DecisionPointWithParams(Dictionary<string, object> paramsToSend)
    {
        DecisionPointHit(DecisionPoints.Example2, paramsToSend);
    }


    /// <summary>
    /// Does nothing until the DeltaDNA SDK is initialised, so decision points hit earlier are
    /// dropped, not queued. The callback checks heading before parameters, so a reply holding both
    /// is handled only as a message, and a null reply or one with neither key is ignored. The
    /// handler is called only on the parameters path.
    /// </summary>
    private void DecisionPointHit(DecisionPoints dp, Dictionary<string, object> sendParams = null, Action<bool, ServerVariable> varChangeHandler = null, ServerVarTypes? variableToHandleChange = null)
    {
        if (!DeltaDNA.DDNA.Instance.IsInitialised) { return; }

        DeltaDNA.DDNA.Instance.RequestEngagement(dp.ToString(), sendParams,
            (Dictionary<string, object> response) =>
            {
                if (response != null)
                {
                    // Only the text true, in any case, marks a cached reply; a missing key counts
                    // as a reply from the server. The flag affects only the debug log.
                    bool responseIsFromCache = response.ContainsKey("isCachedResponse") && response["isCachedResponse"].ToString().ToLower() == "true";

                    if (response != null && response.ContainsKey("heading"))
                    {
                        //Delta gives us several types of message formats, but alawys givers us a heading and message.
                        //  "message" will always we in TSON format, but we return it in a dictionary to simplify the code here.

                        string messageHeading = response["heading"].ToString().ToLower();
                        string messageBody = response.ContainsKey("message") ? response["message"].ToString() : string.Empty;

                        ProcessMessageResponse(messageHeading, messageBody);
                        return;
                    }
                    else if (response != null && response.ContainsKey("parameters"))
                    {
                        // Precondition: the parameters entry is a string-keyed object dictionary,
                        // or this cast throws inside the callback.
                        Dictionary<string, object> parametersResponse = (Dictionary<string, object>)response["parameters"];

                        ProcessParamsResponse(dp.ToString(), parametersResponse, responseIsFromCache, varChangeHandler, variableToHandleChange);
                        return;
                    }
                }
                return;
            }
        );
    }

    private void ProcessMessageResponse(string heading, string message)
    {
        heading = heading.ToLower();
        // Lowercasing the whole body makes the TSON keys match IAPSaleManager's lowercase
        // parameter names and the eventname and enddate lookups; values are lowercased too.
        message = message.ToLower();

        // The order of tests matters: every kill-sales heading also contains sale, and every
        // kill-events heading also contains event, so the kill checks must come first. For
        // example, killsales kills all sales, while broadsale parses its body as sale parameters.
        if (heading.Contains("kill") && heading.Contains("sales"))
        {
            IAPSaleManager.GetInstance().KillAllSales();
        }
        else if (heading.Contains("sale"))
        {
            if (!string.IsNullOrEmpty(message))
            {
                Dictionary<string, string> outDict;
                // If TSON parsing reports failure, the sale is dropped entirely, even when some
                // lines parsed.
                if (TryParseTSON(message, out outDict))
                {
                    IAPSaleManager.GetInstance().ProcessSaleParams(outDict);
                }
            }
        }
        else if (heading.Contains("kill") && heading.Contains("events"))
        {
            KillAllTimedEvents();
        }
        else if (heading.Contains("event"))
        {
            if (!string.IsNullOrEmpty(message))
            {
                ProcessTimedEventMessage(message);
            }
        }
    }
    private void ProcessParamsResponse(string decisionPointName, Dictionary<string, object> receivedParams, bool responseIsFromCache, Action<bool, ServerVariable> varChangeHandler, ServerVarTypes? variableToHandleChange)
    {
        bool variableHasChanged = false;
        ServerVariable desiredChangedVariableRef = null;

        // An empty parameter set still calls the handler, with false and null.
        if (receivedParams.Count == 0)
        {
            if (varChangeHandler != null)
            {
                varChangeHandler(variableHasChanged, desiredChangedVariableRef);
            }
            return;
        }

        // Assigning here, not appending, means the log holds only the latest non-empty parameters
        // reply.
        DEV_ABTestingLog = System.DateTime.Now.ToString() + " Name: " + decisionPointName;
        DEV_ABTestingLog += responseIsFromCache ? " (response from cache)" : " (response from server)";
        DEV_ABTestingLog += "\nParams: { ";

        foreach (KeyValuePair<string, object> pair in receivedParams)
        {
            DEV_ABTestingLog += "{" + pair.Key + ", " + pair.Value.ToString();

            string keyFromServer = pair.Key;
            try
            {
                // Matching ignores case, so key CurrencyIAPSet selects currencyIAPSet. A key that
                // names no member throws here; the catch only marks it unhandled in the log, and
                // the loop goes on with the other keys.
                ServerVarTypes serverVarsType = (ServerVarTypes)System.Enum.Parse(typeof(ServerVarTypes), keyFromServer, true);

                // The value text is captured before the set, so the change test below can compare
                // the before and after strings.
                string preChange = m_serverVarsDict[serverVarsType].CurrentValue;
                m_serverVarsDict[serverVarsType].SetValueFromObject(pair.Value);

                // Only the variable the caller asked about is reported; if the reply has no key
                // for it, the handler gets false and null.
                if (variableToHandleChange != null && variableToHandleChange == serverVarsType)
                {
                    desiredChangedVariableRef = m_serverVarsDict[serverVarsType];
                    variableHasChanged = !string.Equals(preChange, m_serverVarsDict[serverVarsType].CurrentValue);
                }
            }
            catch
            {
                DEV_ABTestingLog += " <#FF6666>(unhandled)</color>";
            }

            DEV_ABTestingLog += "}, ";
        }
        DEV_ABTestingLog += " }";

        if (varChangeHandler != null)
        {
            varChangeHandler(variableHasChanged, desiredChangedVariableRef);
        }
    }

    private void ProcessTimedEventMessage(string timedEventMessage)
    {
        Dictionary<string, string> parsedMessageDict;

        if (TryParseTSON(timedEventMessage, out parsedMessageDict))
        {
            bool failedToParse = false;
            string eventName;

            ServerTimedEvent eventBeingParsed = null;


            // A missing or unknown event name leaves eventBeingParsed null, so the end-date and
            // unlock steps below change nothing.
            if (parsedMessageDict.ContainsKey("eventname"))
            {
                eventName = parsedMessageDict["eventname"];

                try
                {
                    TimedEventTypes timedEvent = (TimedEventTypes)System.Enum.Parse(typeof(TimedEventTypes), eventName, true);
                    eventBeingParsed = m_timedEventsDict[timedEvent];
                }
                catch
                {
                    failedToParse = true;
                }

            }
            else
            {
                failedToParse = true;
            }

            // An event that is already running is not re-timed by a repeat message.
            if (eventBeingParsed != null && eventBeingParsed.EventIsActive) { return; }

            DateTime endDateTime = DateTime.MinValue;
            if (parsedMessageDict.ContainsKey("enddate"))
            {
                string dateIn = parsedMessageDict["enddate"];
                if (DDNACampaignManager.TryParseDateTime(dateIn, out endDateTime))
                {
                    // An end date at or before the device's current UTC time is ignored, and the
                    // event's end time is not set.
                    if (eventBeingParsed != null && PTAntiCheatTime.GetDeviceDateTimeUTC() < endDateTime)
                    {
                        eventBeingParsed.SetEndTimeUTC(endDateTime);
                    }
                }
            }
            else
            {
                failedToParse = true;
            }

            // Mission IDs are uppercased before lookup, undoing the lowercasing of the message. If
            // that level exists but is still locked, the event is ended right after being timed;
            // an unknown mission ID changes nothing.
            if (parsedMessageDict.ContainsKey("unlockmission"))
            {
                string unlockmission = parsedMessageDict["unlockmission"].ToUpper();

                var levelToUnlock = GameData.GetInstance().GetLevelByID(unlockmission);
                if (levelToUnlock != null)
                {
                    if (eventBeingParsed != null && !levelToUnlock.GetUnlocked())
                    {
                        eventBeingParsed.EndEventNow();
                    }
                }
            }
        }
    }

    //TSON parsing, not thorough, but gets the job done
    public static bool TryParseTSON(string tsonString, out Dictionary<string, string> outParsedDict)
    {
        var retParsedPairs = new Dictionary<string, string>();
        var failedToParse = false;

        try
        {
            // Lines are split on newline alone; a trailing carriage return from CRLF text is
            // removed by the Trim calls below.
            string[] lines = tsonString.Split(new string[] { "\n" }, System.StringSplitOptions.RemoveEmptyEntries);
            if (lines.Length > 0)
            {
                for (int i = 0; i < lines.Length; i++)
                {
                    if (lines[i].Trim() == string.Empty) { continue; }

                    // Only the first colon splits, so a time value such as 22:06:00 keeps its
                    // colons. Empty parts are dropped, so a line with an empty key or value, such
                    // as themeref:, yields one part and marks the whole parse as failed.
                    var pair = lines[i].Split(new char[] { ':' }, 2, System.StringSplitOptions.RemoveEmptyEntries);


                    if (pair.Length == 2)
                    {
                        pair[0] = pair[0].Trim();
                        pair[1] = pair[1].Trim();
                        // Add throws on a repeated key; the catch then makes the result false,
                        // keeping the pairs parsed before it.
                        retParsedPairs.Add(pair[0], pair[1]);
                    }
                    else
                    {
                        failedToParse = true;
                    }
                }
            }
        }
        catch (System.Exception)
        {
            failedToParse = true;
        }


        // The dictionary is returned even on failure, holding whatever parsed. Empty input has no
        // lines and returns true with an empty dictionary; null input throws inside the try and
        // returns false.
        outParsedDict = retParsedPairs;
        return !failedToParse;
    }

    /// <summary>
    /// Text not in exactly c_dateFormat, such as a time without seconds, returns false and sets
    /// outDateTime to DateTime.MinValue.
    /// </summary>
    public static bool TryParseDateTime(string dateTimeString, out DateTime outDateTime)
    {
        // The text is UTC, and the result stays UTC.
        return DateTime.TryParseExact(dateTimeString, c_dateFormat, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal, out outDateTime);
    }



    //DEBUG

    public string DEBUG_GetLog() { return DEV_ABTestingLog; }
    /// <summary>
    /// This initial text is shown until the first non-empty parameters reply replaces it.
    /// </summary>
    private string DEV_ABTestingLog = "No Decision Point responses received this session. Maybe we haven't queried any, maybe there's no active A/B tests, or maybe we got left in the control group.";
}
