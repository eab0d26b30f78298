/*
 * Wraps a SerializedReplaySavegame as an observable ISavegame tied to a Level. Each property reads
 * from and writes to the wrapped record, and each setter calls SetChanged.
 */
using System;
using TordeRel;

public class ReplaySavegame : DependencyObject, ISavegame
{
    public string id {
        get { return serializedReplaySavegame.id; }
    }

    public DateTime lastWriteTime {
        get {
            // The stored ticks are read as UTC. For example, a value set at 14:00 local time in a
            // UTC+2 zone is stored, and read back, as 12:00 UTC.
            long ticks = serializedReplaySavegame.lastWriteTimeTicks;
            return new DateTime(ticks, DateTimeKind.Utc);
        }
        set {
            serializedReplaySavegame.lastWriteTimeTicks = value.ToUniversalTime().Ticks;
            SetChanged();
        }
    }

    public string name {
        get { return serializedReplaySavegame.name; }
        set {
            serializedReplaySavegame.name = value;
            SetChanged();
        }
    }

    public ScoringResult scoringResult {
        get { return serializedReplaySavegame.scoringResult; }
        set {
            serializedReplaySavegame.scoringResult = value;
            SetChanged();
        }
    }

    public int score {
        get { return serializedReplaySavegame.score; }
        set {
            serializedReplaySavegame.score = value;
            SetChanged();
        }
    }

    public Level level;

    public ReplaySavegame(
        Level level,
        SerializedReplaySavegame serializedReplaySavegame
    ) {
        this.level = level;
        this.serializedReplaySavegame = serializedReplaySavegame;
    }


    private SerializedReplaySavegame serializedReplaySavegame;


    /// <summary>
    /// Compares by reference, telling whether this wrapper holds that exact serialized record.
    /// </summary>
    public bool HasSerializedReplaySavegame(
        SerializedReplaySavegame serializedReplaySavegame
    ) {
        return this.serializedReplaySavegame == serializedReplaySavegame;
    }
}
