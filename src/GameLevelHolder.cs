/*
 * Unity asset form of a level layout: a ScriptableObject holding a level number and one List of
 * LevelObject per kind of scene object, which can be stored as an asset and edited in the
 * Inspector. Its collection names match GameLevelBinHolder's arrays, but holeexits and holestarts
 * come last here, so code that pairs the two should match fields by name rather than position.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameLevelHolder : ScriptableObject {
    public int levelNo;

    public List<LevelObject> walls;
    public List<LevelObject> cubes;
    public List<LevelObject> rocks;
    public List<LevelObject> swamps;
    public List<LevelObject> rivers;
    public List<LevelObject> logs;
    public List<LevelObject> sands;
    public List<LevelObject> stone_planes;
    public List<LevelObject> flower1s;
    public List<LevelObject> flower2s;
    public List<LevelObject> magicsDefence;
    public List<LevelObject> magicsWater;
    public List<LevelObject> magicsMap;
    public List<LevelObject> stumps;
    public List<LevelObject> grasses;
    public List<LevelObject> bushes;
    public List<LevelObject> firs;
    public List<LevelObject> fir2s;
    public List<LevelObject> tree1s;
    public List<LevelObject> tree2s;
    public List<LevelObject> butterflies;
    public List<LevelObject> burs;
    public List<LevelObject> stone5s;
    public List<LevelObject> stone6s;
    public List<LevelObject> stone7s;
    public List<LevelObject> boards;
    public List<LevelObject> amanitas;
    public List<LevelObject> boletuses;
    public List<LevelObject> apples;
    public List<LevelObject> pears;
    public List<LevelObject> bears;
    public List<LevelObject> wolfs;
    public List<LevelObject> springboards;
    public List<LevelObject> hints;
    public List<LevelObject> shore1s;
    public List<LevelObject> shore2s;
    public List<LevelObject> waters;
    public List<LevelObject> holeexits;
    public List<LevelObject> holestarts;

}
