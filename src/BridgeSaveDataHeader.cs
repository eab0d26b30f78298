using ProtoBuf;

/// <summary>
/// Written before the bridge in a bridge savegame; it carries nothing yet and is only skipped on load.
/// </summary>
[ProtoContract]
public class BridgeSaveDataHeader
{
}
