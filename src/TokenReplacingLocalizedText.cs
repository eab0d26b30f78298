/*
 * Localized text that replaces every occurrence of token in the translation with the injected
 * service, converted to a string by GetValueString.
 */
using System;
using TordeRel;
using UnityEngine;
using System.Collections;

public partial class TokenReplacingLocalizedText<T> : LocalizedText
{
    [SerializeField]
    private string token ;

    [Injected]
    private T service ;

    protected override IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(
                base.AwakeEx(),
                GetService(out service));
    }

    protected override string PostProcess( string localizedText )
    {
        string serviceString ;
        GetValueString(service, out serviceString) ;
        return localizedText.Replace(token, serviceString) ;
    }
}
