/*
 * Named value held as a string, registered with GameData's save system on construction so it loads
 * and saves under keys prefixed with ABVars and its ID. Setting a value marks it activated; only
 * activated variables keep their value in the save, and GetValueAsType converts the string on
 * request.
 */
using System;

public class ServerVariable
{
    public ServerVariable(string uniqueID, object defaultValue)
    {
        m_uniqueID = uniqueID;
        m_currentValue = defaultValue.ToString();

        GameData.GetInstance().RegisterSaveGameHandlers(OnLoad, OnSave);
    }

    // Properties
    public bool HasBeenActivated { get; protected set; }
    public string CurrentValue { get { return m_currentValue; } }

    /// <summary>
    /// Handles string, int and enum types only; on an unparsable value or any other type it returns
    /// false and leaves convertedValue as passed in.
    /// </summary>
    public bool GetValueAsType<T>(ref T convertedValue)
    {
        if(typeof(T) == typeof(string))
        {
            convertedValue = (T)(object)m_currentValue;
            return true;
        }
        else if(typeof(T) == typeof(int))
        {
            int parsedInt;
            if(int.TryParse(m_currentValue, out parsedInt) == true)
            {
                convertedValue = (T)(object)parsedInt;
                return true;
            }
        }
        else if(typeof(T).IsEnum == true)
        {
            // Enum.IsDefined with a string matches member names case-sensitively, so numeric
            // strings and differently cased names fail here.
            if(Enum.IsDefined(typeof(T), m_currentValue) == true)
            {
                convertedValue = (T)Enum.Parse(typeof(T), m_currentValue, true);
                return true;
            }
        }

        return false;
    }

    public void SetValueFromObject(object obj)
    {
        // Convert.ToString turns null into an empty string.
        SetValueFromString(Convert.ToString(obj));
    }

    public void SetValueFromString(string stringValue)
    {
        m_currentValue = stringValue;
        HasBeenActivated = true;
    }

    // Serialisation
    protected string SaveID_Prefix { get { return string.Format("ABVars.{0}.", m_uniqueID); } }
    protected string SaveID_Activated { get { return SaveID_Prefix + "Active"; } }
    protected string SaveID_Value { get { return SaveID_Prefix + "Value"; } }

    public virtual void OnLoad(PTKeyValueStore kvs)
    {
        if(kvs.GetBool(SaveID_Activated, false) == true)
        {
            HasBeenActivated = true;
            m_currentValue = kvs.GetString(SaveID_Value, string.Empty);
        }
        else
        {
            // An unactivated save leaves m_currentValue at its default.
            HasBeenActivated = false;
        }
    }

    public virtual void OnSave(PTKeyValueStore kvs)
    {
        kvs.SetBool(SaveID_Activated, HasBeenActivated);
        if(HasBeenActivated == true)
        {
            kvs.SetString(SaveID_Value, m_currentValue.ToString());
        }
        else
        {
            kvs.Remove(SaveID_Value);
        }
    }

    // Debugging
    public virtual string DEBUG_GetName() { return m_uniqueID; }

    // Protected
    protected string m_uniqueID;
    protected string m_currentValue;
}
