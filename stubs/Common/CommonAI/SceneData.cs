// Stand-in for the CommonAI engine library (outside code): scene data and editor definitions.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using CommonAI.Zone.EventTrigger;

namespace CommonAI.Zone.ZoneEditor
{
    [Serializable]
    public class SceneData : TemplateData
    {
        public List<RegionData> Regions = new List<RegionData>();
        public List<ZoneEvent> Events = new List<ZoneEvent>();
        /// <summary>Terrain grid: XCount * YCount cells, row by row, each the Value of a brush.</summary>
        public int XCount = 20;
        public int YCount = 20;
        public int[] Terrain = new int[0];

        public int GetTerrain(int x, int y)
        {
            int i = y * XCount + x;
            return (Terrain != null && i < Terrain.Length) ? Terrain[i] : 0;
        }
    }

    [Serializable]
    public class RegionData
    {
        public string Name = "";
        public float X;
        public float Y;
        public float W = 40;
        public float H = 40;
        public List<AbilityData> Abilities = new List<AbilityData>();

        public override string ToString() { return Name; }
    }

    [Serializable]
    [XmlInclude(typeof(PlayerStartAbilityData))]
    public abstract class AbilityData { }

    [Serializable]
    public class PlayerStartAbilityData : AbilityData
    {
        public int START_Force;
        [TemplateID(typeof(UnitInfo))]
        public int TestActorTemplateID;
    }

    [Serializable]
    public class TerrainDefinitionMap
    {
        public List<MapBlockBrush> Brushes = new List<MapBlockBrush>();

        [Serializable]
        public class MapBlockBrush
        {
            /// <summary>The brush colour as ARGB; terrain cells hold this value.</summary>
            public int Value;
            public string Name = "";
            public bool IsBlock;

            public override string ToString() { return Name; }
        }
    }

    [Serializable]
    public class UnitActionDefinitionMap
    {
        public List<string> ActionNames = new List<string>();
    }
}
