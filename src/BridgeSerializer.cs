/*
 * Packs a bridge into bytes as two length-prefixed protobuf messages: first a default header, then
 * the bridge data, each preceded by a fixed 32-bit length. Reading reads the header, throws it
 * away, and then reads the data. Both methods log and return false on null or empty input or on
 * any exception, so callers only need to check the result.
 */
using UnityEngine;
using System.Linq;
using System.IO;
using System;

public class BridgeSerializer {
    public static bool SerializeBridge(out byte[] bytes, BridgeSaveData bridgeData)
    {
        bytes = null;
        if (bridgeData == null)
        {
            Debug.LogError("Can not serialize null BridgeSaveData!");
            return false;
        }

        try
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // A freshly built header is written ahead of every bridge; DeserializeBridge
                // expects it and skips past it.
                BridgeSaveDataHeader header = new BridgeSaveDataHeader();
                BridgeConstructorSerializer serializer = new BridgeConstructorSerializer();
                serializer.SerializeWithLengthPrefix(memoryStream, header, header.GetType(),
                                                        ProtoBuf.PrefixStyle.Fixed32, 0);

                serializer.SerializeWithLengthPrefix(memoryStream, bridgeData, bridgeData.GetType(),
                                                        ProtoBuf.PrefixStyle.Fixed32, 0);

                // MemoryStream.ToArray still returns the contents after Close.
                memoryStream.Close();
                bytes = memoryStream.ToArray();
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Exception during SerializeBridge: " + e);
        }

        // Fails when serialization threw, since bytes then stays null.
        return bytes != null;
    }

    public static bool DeserializeBridge(byte[] bytes, out BridgeSaveData bridgeData)
    {
        bridgeData = null;
        if (bytes == null || bytes.Length == 0)
        {
            Debug.LogError("Can not deserialize null or empty byte array!");
            return false;
        }

        try
        {
            // The stream is opened read-only over the caller's array.
            using (MemoryStream memoryStream = new MemoryStream(bytes, false))
            {
                BridgeConstructorSerializer serializer = new BridgeConstructorSerializer();
                // The header result is discarded; reading it only moves the stream to the start of
                // the bridge data.
                serializer.DeserializeWithLengthPrefix(memoryStream, null, typeof (BridgeSaveDataHeader),
                    ProtoBuf.PrefixStyle.Fixed32, 0);

                bridgeData = (BridgeSaveData) serializer.DeserializeWithLengthPrefix(memoryStream,
                                                        null, typeof(BridgeSaveData),
                                                        ProtoBuf.PrefixStyle.Fixed32, 0);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Exception during DeserializeBridge: " + e);
        }

        // Also fails if an exception occurred after bridgeData was set to null.
        return (bridgeData != null);
    }
}
