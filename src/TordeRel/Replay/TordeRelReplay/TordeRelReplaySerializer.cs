/*
 * Converts a TordeRelReplay to and from a compressed byte array. Serialize writes a ReplayHeader
 * and then a Serialization.Replay built from the tracks and sampling interval, each with a fixed
 * 32-bit length prefix, into one memory stream, and compresses the whole buffer with CLZF2.
 * Deserialize decompresses, reads the two messages back in the same order and rebuilds the replay.
 * Only the tracks and the sampling interval make the round trip, so other recording options are
 * not restored.
 */
using TordeRel.Replay.TordeRelReplay.Serialization;
using ProtoBuf;
using System.IO;
using System.Linq;
using System;
using UnityEngine;


namespace TordeRel.Replay.TordeRelReplay
{
    public class TordeRelReplaySerializer : MonoBehaviour, IReplaySerializer
    {
        byte[] IReplaySerializer.Serialize(IReplay replay)
        {
            TordeRelReplay tordeRelReplay = replay as TordeRelReplay;

            if (tordeRelReplay == null)
            {
                // Other replay implementations are rejected with an exception rather than
                // serialized.
                throw new InvalidOperationException("Replay is not a TordeRelReplay!");
            }

            byte[] result;

            ReplayHeader header = new ReplayHeader();
            Serialization.Replay replayToSave = new Serialization.Replay(tordeRelReplay.gameObjectTracks, tordeRelReplay.recordingOptions.samplingInterval);
            
            using (MemoryStream memoryStream = new MemoryStream())
            {
                BridgeConstructorSerializer serializer = new BridgeConstructorSerializer();

                // The header is written first and read first. Changing the order, the prefix style
                // or the field number stops previously saved bytes from reading back.
                serializer.SerializeWithLengthPrefix(memoryStream, header, header.GetType(), PrefixStyle.Fixed32, 0);
                serializer.SerializeWithLengthPrefix(memoryStream, replayToSave, replayToSave.GetType(), PrefixStyle.Fixed32, 0);

                result = CLZF2.Compress(memoryStream.ToArray());
            }

            return result;
        }


        IReplay IReplaySerializer.Deserialize(byte[] bytes)
        {
            TordeRelReplay replay;
            
            byte[] decompressedBytes = CLZF2.Decompress(bytes);

            using (MemoryStream memoryStream = new MemoryStream(decompressedBytes, false))
            {
                BridgeConstructorSerializer serializer = new BridgeConstructorSerializer();

                // The header is read to move the stream past it and is then dropped.
                serializer.DeserializeWithLengthPrefix(memoryStream, null, typeof(ReplayHeader), PrefixStyle.Fixed32, 0);
                // If this cast yields null, reading gameObjectTracks below throws a
                // NullReferenceException.
                Serialization.Replay loadedReplay = serializer.DeserializeWithLengthPrefix(memoryStream, null, typeof(Serialization.Replay), PrefixStyle.Fixed32, 0) as Serialization.Replay;
                
                replay = new TordeRelReplay
                {
                    gameObjectTracks = loadedReplay.gameObjectTracks,
                    recordingOptions = new GameObjectTrackPlayer.RecordingOptions
                    {
                        samplingInterval = loadedReplay.recordingInterval
                    }
                };
            }

            return replay;
        }
    }
}
