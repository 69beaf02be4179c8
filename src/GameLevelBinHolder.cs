/*
 * Plain serializable container for one level's layout: a level number plus one array of
 * LevelObject entries per kind of scene object. It carries the same collection names as
 * GameLevelHolder, but as arrays on a class outside Unity's object types, which serializers that
 * accept [Serializable] types can process.
 */
using System;

[System.SerializableAttribute]
public class GameLevelBinHolder
{
    public int levelNo;

    public LevelObject[] walls;
    public LevelObject[] cubes;
    public LevelObject[] rocks;
    public LevelObject[] swamps;
    public LevelObject[] rivers;
    public LevelObject[] logs;
    public LevelObject[] sands;
	public LevelObject[] stone_planes;
    public LevelObject[] flower1s;
    public LevelObject[] flower2s;
    public LevelObject[] magicsDefence;
    public LevelObject[] magicsWater;
    public LevelObject[] magicsMap;
    public LevelObject[] stumps;
    public LevelObject[] grasses;
    public LevelObject[] bushes;
    public LevelObject[] firs;
	public LevelObject[] fir2s;
    public LevelObject[] tree1s;
    public LevelObject[] tree2s;
    public LevelObject[] butterflies;
    public LevelObject[] burs;
	public LevelObject[] stone5s;
	public LevelObject[] stone6s;
	public LevelObject[] stone7s;
    public LevelObject[] boards;
    public LevelObject[] amanitas;
    public LevelObject[] boletuses;
    public LevelObject[] apples;
	public LevelObject[] pears;
    public LevelObject[] bears;
    public LevelObject[] wolfs;
    public LevelObject[] springboards;
    public LevelObject[] holeexits;
    public LevelObject[] holestarts;
    public LevelObject[] hints;
    public LevelObject[] shore1s;
    public LevelObject[] shore2s;
    public LevelObject[] waters;

}
