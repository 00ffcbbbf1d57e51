/*
 * Holds game state shared across scripts: the static isStop flag that freezes player movement, the
 * player transform, the playing and tab-to-start flags, and the per-level clear records.
 */
using UnityEngine;
using System.Collections.Generic;
using EasyMobile;

public class GameManager : Singleton<GameManager> {

	/// <summary>
	/// Static and read every frame by the player's Update; LevelController sets it back to false
	/// when play starts.
	/// </summary>
	public static bool isStop = false;
	private bool isTabToObj;
	public bool IsTabToObj {
		get {
			return this.isTabToObj;
		}
		set {
			this.isTabToObj = value;
		}
	}
	private Transform mPlayer;
	public Transform Player {
		get {
			return this.mPlayer;
		}
		set  {
			this.mPlayer = value;
		}
	}
	private bool isPlaying = true;
	public bool IsPlay {
		get {
			return this.isPlaying;
		}
		set {
			this.isPlaying = value;
		}
	}

	/// <summary>
	/// Indexed by level number minus one. The entries are structs, so change one by reading it,
	/// modifying the copy and writing it back, as ClearLevel does.
	/// </summary>
	private List<ClearInformation> mInforList = new List<ClearInformation>();
	public List<ClearInformation> ClearInforList {
		get {
			return this.mInforList;
		}
		set {
			this.mInforList = value;
		}
	}

	protected GameManager() {

	}
}

/// <summary>
/// A null or empty IsClear means the level has not been cleared; ClearCount holds the fewest
/// attempts needed.
/// </summary>
[System.Serializable]
public struct ClearInformation {
    string mLevel;
    public string Level {
        get { return this.mLevel; }
        set { this.mLevel = value; }
    }

    string mClearCount;
    public string ClearCount {
        get { return this.mClearCount; }
        set { this.mClearCount = value; }
    }

    string mIsClear;
    public string IsClear {
        get { return this.mIsClear; }
        set { this.mIsClear = value; }
    }

    public ClearInformation(string pLevel, string pCount, string pClear) {
        mLevel = pLevel;
        mClearCount = pCount;
        mIsClear = pClear;
    }
}
