using TordeRel;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Base class for a text label driven by three services, each fetched under its own serialized name
/// in AwakeEx. Every service change then passes all three services to GetText. A null result leaves
/// the label untouched; otherwise the string is run through StringHelper.Unescape before it is
/// assigned. The base GetText returns null, so subclasses must override it to show anything.
/// </summary>
public class UIText3<T1, T2, T3> : InitializationBehaviour
{
    Text uiText;
    [SerializeField]
    private string service1Name;
    [SerializeField]
    private string service2Name;
    [SerializeField]
    private string service3Name;

    [Injected]
    protected T1 service1;
    [Injected]
    protected T2 service2;
    [Injected]
    protected T3 service3;

    protected override IEnumerable AwakeEx()
    {
        uiText = GetComponent<Text>();

        return WaitAll(
            base.AwakeEx(),
            GetService<T1>(out service1, service1Name), GetService<T2>(out service2, service2Name), GetService<T3>(out service3, service3Name)
        );
    }

    protected override void OnServiceChanged()
    {
        base.OnServiceChanged();
        UpdateText();
    }

	private void UpdateText()
	{
		string text = GetText(service1, service2, service3);
        if (text != null)
        {
            uiText.text = StringHelper.Unescape(text);
        }
	}
	
	protected virtual string GetText(T1 service1, T2 service2, T3 service3)
    {
        return null;
    }
}
