/*
 * Localized text that substitutes two injected services into the translation. Once both services
 * are resolved, PostProcess converts them to strings with GetValueStrings and replaces token1,
 * then token2.
 */
using System;
using TordeRel;
using UnityEngine;
using System.Collections;

public partial class Token2ReplacingLocalizedText<T1, T2> : LocalizedText
{
    [SerializeField]
    private string token1 ;
    [SerializeField]
    private string token2 ;

    [Injected]
    private T1 service1 ;
    [Injected]
    private T2 service2 ;

    protected override IEnumerable AwakeEx()
    {
        return InitializationBehaviour.WaitAll(
                base.AwakeEx(),
                GetService(out service1),
                GetService(out service2));
    }

    protected override string PostProcess( string localizedText )
    {
        string service1String ;
        string service2String ;
        GetValueStrings(service1, out service1String,
                        service2, out service2String) ;
        // The replacements are chained, so if the text inserted for token1 contains token2, that
        // occurrence is replaced as well.
        return localizedText.Replace(token1, service1String).Replace(token2, service2String) ;
    }
}
