/*
 * Wraps one SerializedBridgeSavegame that belongs to a level. Its setters write into that record
 * and then call SetChanged, so views bound to the savegame are told of the edit.
 */
using System;
using TordeRel;

public class BridgeSavegame : DependencyObject, ISavegame {
	private readonly SerializedBridgeSavegame serializedBridgeSavegame;

	public Level level;

	public BridgeSavegame(Level level, SerializedBridgeSavegame serializedBridgeSavegame) {
		this.level = level;
		this.serializedBridgeSavegame = serializedBridgeSavegame;
	}

	public string id {
		get {
			return this.serializedBridgeSavegame.id;
		}
	}

	public DateTime lastWriteTime {
		get {
			long ticks = this.serializedBridgeSavegame.lastWriteTimeTicks;
			return new DateTime(ticks, DateTimeKind.Utc);
		}
		set {
			// Stored ticks are UTC. A local 12:00 at UTC+2 is saved as 10:00, and the getter
			// rebuilds it with DateTimeKind.Utc.
			this.serializedBridgeSavegame.lastWriteTimeTicks = value.ToUniversalTime().Ticks;
			SetChanged();
		}
	}

	public string name {
		get {
			return this.serializedBridgeSavegame.name;
		}
		set {
			this.serializedBridgeSavegame.name = value;
			SetChanged();
		}
	}

	/// <summary>
	/// Level.DeleteBridgeSavegame uses this == test to find which stored record belongs to this
	/// wrapper.
	/// </summary>
	public bool HasSerializedBridgeSavegame(SerializedBridgeSavegame serializedBridgeSavegame) {
		return this.serializedBridgeSavegame == serializedBridgeSavegame;
	}
}
