// Stand-in for the CommonAI engine library (outside code): the template data the editor edits.
// Only the fields the editor's jobs need are here.
using System;
using System.Collections.Generic;
using CommonAI.Zone.EventTrigger;

namespace CommonAI.Zone
{
    public interface ITemplateData
    {
        int TemplateID { get; }
        string EditorPath { get; set; }
    }

    /// <summary>An object that carries a serial number unique across all template data.</summary>
    public interface ISNData
    {
        uint SerialNumber { get; }
        void RegenSerialNumber(uint sn);
    }

    /// <summary>Marks an int field that holds the ID of a template of the given type.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class TemplateIDAttribute : Attribute
    {
        public Type TemplateType { get; private set; }
        public TemplateIDAttribute(Type templateType) { this.TemplateType = templateType; }
    }

    /// <summary>Marks a string field that holds a resource file path relative to the editor root.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class ResourceIDAttribute : Attribute { }

    /// <summary>Marks a string field whose text is localizable.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class LocalizationTextAttribute : Attribute { }

    /// <summary>Marks a string field that names a scene object of the given type.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SceneObjectIDAttribute : Attribute
    {
        public Type ObjectType { get; private set; }
        public SceneObjectIDAttribute(Type objectType) { this.ObjectType = objectType; }
    }

    /// <summary>Marks a string field that names another event of the same owner.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class EventNameAttribute : Attribute { }

    [Serializable]
    public abstract class TemplateData : ITemplateData
    {
        public int ID;
        [LocalizationText]
        public string Name = "";

        public int TemplateID { get { return ID; } }
        public string EditorPath { get; set; }

        public override string ToString()
        {
            return "(" + ID + ")" + Name;
        }
    }

    [Serializable]
    public class UnitInfo : TemplateData
    {
        [ResourceID]
        public string FileName = "";
        public AttackProp Attack = new AttackProp();
    }

    [Serializable]
    public class AttackProp
    {
        public int Damage;
        public float Range;
    }

    [Serializable]
    public class SkillTemplate : TemplateData { }

    [Serializable]
    public class SpellTemplate : TemplateData { }

    [Serializable]
    public class BuffTemplate : TemplateData { }

    [Serializable]
    public class ItemTemplate : TemplateData { }

    [Serializable]
    public class UnitTriggerTemplate : TemplateData { }

    [Serializable]
    public class UnitEventTemplate : TemplateData
    {
        public List<UnitEvent> Events = new List<UnitEvent>();

        public UnitEvent GetEvent(string name)
        {
            return Events.Find(e => e.Name == name);
        }
    }

    /// <summary>Game parameters shared by every game.</summary>
    [Serializable]
    public class Config
    {
        public int MaxPlayers = 8;
        public float UnitMoveSpeed = 1f;
        public int TickIntervalMS = 33;
    }

    /// <summary>The game's own parameters; the game add-in implements it.</summary>
    public interface ICommonConfig { }
}

namespace CommonAI.Zone.EventTrigger
{
    public interface IEventDataNode
    {
        string Name { get; }
    }

    [Serializable]
    public class ZoneEvent : IEventDataNode, ISNData
    {
        public string Name = "";
        [SceneObjectID(typeof(CommonAI.Zone.ZoneEditor.RegionData))]
        public string RegionName = "";
        public uint SerialNumber;

        string IEventDataNode.Name { get { return Name; } }
        uint ISNData.SerialNumber { get { return SerialNumber; } }
        public void RegenSerialNumber(uint sn) { SerialNumber = sn; }
        public override string ToString() { return Name; }
    }

    [Serializable]
    public class UnitEvent : IEventDataNode, ISNData
    {
        public string Name = "";
        [EventName]
        public string NextEvent = "";
        public uint SerialNumber;

        string IEventDataNode.Name { get { return Name; } }
        uint ISNData.SerialNumber { get { return SerialNumber; } }
        public void RegenSerialNumber(uint sn) { SerialNumber = sn; }
        public override string ToString() { return Name; }
    }
}
