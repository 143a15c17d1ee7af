/*
 * Pairs a chapter ID with the list of its levels; the list reference is stored as passed.
 */
using System.Collections.Generic;

public class ChapterData
{
    public ChapterData(int ID, List<LevelData> levelDataList)
    {
        this.ID = ID;
        LevelDataList = levelDataList;
    }
    
    public int ID { get; private set; }
    public List<LevelData> LevelDataList { get; private set; }
}
