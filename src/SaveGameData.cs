using System;
using System.IO;

/// <summary>
/// The player's progress as saved in the Play Games cloud: scores, stars and best scores per level,
/// the level count, the current and the highest unlocked level.
/// </summary>
[Serializable]
public class SaveGameData {
	public int[] levelScores;
	public int[] levelStars;
	public int[] levelMaxScores;
	public int maxLevel;
	public int currLevel;
	public int maxUnlockedLevel;

	public SaveGameData(int[] levelScores, int[] levelStars, int[] levelMaxScores, int maxLevel, int currLevel, int maxUnlockedLevel) {
		this.levelScores = levelScores;
		this.levelStars = levelStars;
		this.levelMaxScores = levelMaxScores;
		this.maxLevel = maxLevel;
		this.currLevel = currLevel;
		this.maxUnlockedLevel = maxUnlockedLevel;
	}

	public byte[] ToBytes() {
		MemoryStream ms = new MemoryStream();
		BinaryWriter w = new BinaryWriter(ms);
		foreach (int[] a in new int[][] { levelScores, levelStars, levelMaxScores }) {
			w.Write(a.Length);
			foreach (int v in a) w.Write(v);
		}
		w.Write(maxLevel);
		w.Write(currLevel);
		w.Write(maxUnlockedLevel);
		return ms.ToArray();
	}

	public static SaveGameData FromBytes(byte[] data) {
		BinaryReader r = new BinaryReader(new MemoryStream(data));
		int[][] arrays = new int[3][];
		for (int i = 0; i < 3; i++) {
			arrays[i] = new int[r.ReadInt32()];
			for (int j = 0; j < arrays[i].Length; j++) arrays[i][j] = r.ReadInt32();
		}
		return new SaveGameData(arrays[0], arrays[1], arrays[2], r.ReadInt32(), r.ReadInt32(), r.ReadInt32());
	}
}
