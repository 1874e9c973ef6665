/*
 * Holds a connected and a manual value of one type. Value returns ConnectedValue while
 * UseConnection is true, which is the default, and ManualValue otherwise; Clone copies both values
 * and the flag.
 */
namespace lornerex.App.Data;

public class bbConnectedProperty<T>
{
    private T _manualValue;
    
    public bbConnectedProperty()
    {
    }
        
    public bbConnectedProperty(T defaultValue)
    {
        ConnectedValue = defaultValue;
    }

    public T ManualValue
    {
        get
        {
            return _manualValue;
        }
        set
        {
            _manualValue = value;
            // Any manual assignment, even of an equal value, makes Value return the manual one
            // until UseConnection is set back to true.
            UseConnection = false;
        }
    }

    public T ConnectedValue { get; set; }
    public bool UseConnection { get; set; } = true;

    public T Value => UseConnection ? ConnectedValue : ManualValue;

    public bbConnectedProperty<T> Clone()
    {
        return new bbConnectedProperty<T>()
        {
            UseConnection = this.UseConnection,
            _manualValue = this._manualValue,
            ConnectedValue = this.ConnectedValue
        };
    }
}
