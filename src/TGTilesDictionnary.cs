/*
 * Maps tile indices to tile names through m_tilesName, where each name's position in the array is
 * its index; lookups go both ways.
 */
using UnityEngine;

public class TGTilesDictionnary : Singleton<TGTilesDictionnary>
{
    public string[] m_tilesName;

    public override void InitializeComponent()
    {
        //Nothing  
    }

    public string GetTileName(int tileIdx)
    {
        return m_tilesName[tileIdx];
    }

    /// <summary>
    /// Linear scan that returns the first matching position, or -1 when no entry equals the name.
    /// </summary>
    public int GetTileIdx(string name)
    {
        for(int i = 0; i < m_tilesName.Length; i++)
        {
            if(m_tilesName[i] == name)
            {
                return i;
            }
        }
        return -1;
    }
}
