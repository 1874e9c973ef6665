/*
 * Holds one parsed script command: a command name, defaulting to "?", and named string parameters,
 * which can be looked up by exact key or dumped as text.
 */
namespace lornerex.App.Text;

public class bbScriptCommand
{
    public string CMD = "?";
    public System.Collections.Generic.Dictionary<string, string> parameters = new System.Collections.Generic.Dictionary<string, string>();

    /// <summary>
    /// Returns null when no parameter has exactly this key; the scan is linear and case-sensitive.
    /// </summary>
    public string Param(string name)
    {
        foreach (var kvp in parameters)
        {
            if (kvp.Key == name) return kvp.Value;
        }
        return null;
    }

    public override string ToString()
    {
        var retval = "COMMAND=" + CMD + " => ";
        foreach (var kvp in parameters)
        {
            var name = kvp.Key;
            var val = kvp.Value;
            retval += "param : " + name + "=" + val + "; ";
        }
        return retval;
    }
}
