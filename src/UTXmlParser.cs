/*
 * Parses a configuration text into a tree of tags. Root is the document element; each tag has its
 * name, its attributes and its child tags. Attribute names are matched ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

public class UTXmlParser
{
    public class Attribute
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }

    public class Tag
    {
        public Tag(XElement element)
        {
            Name = element.Name.LocalName;
            Attributes = element.Attributes().Select(a => new Attribute { Name = a.Name.LocalName, Value = a.Value }).ToList();
            Children = element.Elements().Select(e => new Tag(e)).ToList();
        }

        public string Name { get; private set; }

        public List<Attribute> Attributes { get; private set; }

        public List<Tag> Children { get; private set; }

        public Attribute FindAttribute(string name)
        {
            return Attributes.FirstOrDefault(a => a.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }
    }

    public Tag Root { get; private set; }

    public void Load(string text)
    {
        Root = new Tag(XElement.Parse(text));
    }
}
