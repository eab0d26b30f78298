/*
 * Observable name string. Every assignment calls SetChanged, even when the new value equals the
 * old one.
 */
using TordeRel;

public class Name : DependencyObject
{
    private string _name;
    public string name
    {
        get { return _name; }
        set
        {
            _name = value;
            SetChanged();
        }
    }
}
