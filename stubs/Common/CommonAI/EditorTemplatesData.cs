// Stand-in for the CommonAI engine library (outside code): all template data of one save.
using System.Collections.Generic;

namespace CommonAI.Zone.ZoneEditor
{
    public class EditorTemplatesData
    {
        public TerrainDefinitionMap TerrainDefinition;
        public UnitActionDefinitionMap UnitActionDefinition;
        public List<UnitInfo> Units;
        public List<SkillTemplate> Skills;
        public List<SpellTemplate> Spells;
        public List<BuffTemplate> Buffs;
        public List<ItemTemplate> Items;
        public List<UnitTriggerTemplate> UnitTriggers;
        public List<UnitEventTemplate> UnitEvents;
        public List<SceneData> Scenes;

        public EditorTemplatesData(TerrainDefinitionMap terrain, UnitActionDefinitionMap actions,
            List<UnitInfo> units, List<SkillTemplate> skills, List<SpellTemplate> spells, List<BuffTemplate> buffs,
            List<ItemTemplate> items, List<UnitTriggerTemplate> unitTriggers, List<UnitEventTemplate> unitEvents, List<SceneData> scenes)
        {
            this.TerrainDefinition = terrain;
            this.UnitActionDefinition = actions;
            this.Units = units;
            this.Skills = skills;
            this.Spells = spells;
            this.Buffs = buffs;
            this.Items = items;
            this.UnitTriggers = unitTriggers;
            this.UnitEvents = unitEvents;
            this.Scenes = scenes;
        }

        public int FileCount
        {
            get
            {
                int count = 0;
                foreach (ITemplateData t in AllTemplates()) { count++; }
                return count;
            }
        }

        public IEnumerable<ITemplateData> AllTemplates()
        {
            foreach (var list in new IEnumerable<ITemplateData>[] { Units, Skills, Spells, Buffs, Items, UnitTriggers, UnitEvents, Scenes })
            {
                if (list == null) continue;
                foreach (ITemplateData t in list) { yield return t; }
            }
        }
    }
}
