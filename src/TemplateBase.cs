/*
 * Base class for the nodes of a template tree built from parsed XML tags and attached as
 * components to scene objects. BuildChildren walks a tag's children; for each one it adds a
 * component whose type name is "Template" plus the tag name, links it as a child, and recurses.
 * Afterwards SetupChildren and StartChildren walk the same tree depth first, each node before its
 * children. Lookups go by name: Find searches down through all descendants, Get checks only direct
 * children, and Resolve searches outward through the ancestors.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class TemplateBase : MonoBehaviour
{
    #region Members

    /// <summary>
    /// Children in the order they were added. The Children property returns this very list, so
    /// callers can change it.
    /// </summary>
    private List<TemplateBase> mChildren = new List<TemplateBase>();
	
	#endregion
	
	#region Properties

    /// <summary>
    /// The tag this template was built from. BuildChildren sets it; a template added through
    /// AddTemplate(string) has none.
    /// </summary>
    public UTXmlParser.Tag Tag { get; set; }

	public TemplateBase Root
	{
		get
		{
			return FindRoot();
		}
	}

	public TemplateBase Parent { get; set; }

	public TemplateBase Context { get; set; }

    public List<TemplateBase> Children
    {
        get
        {
            return mChildren;
        }
    }
	
	#endregion
	
	#region Template

	/// <summary>
	/// Called on each child right after its own subtree is built. Its children exist at that point,
	/// but none has been set up yet.
	/// </summary>
	public virtual void OnBuild()
	{
	}
	
    /// <summary>
    /// Called by SetupChildren with Tag as the argument, and only when Tag is non-null.
    /// </summary>
    public virtual void OnSetup(UTXmlParser.Tag tag)
	{
	}
	
    public virtual void OnStart()
	{
	}

    /// <summary>
    /// Called through ShownAfter once its delay has passed.
    /// </summary>
    public virtual void OnShown()
    {
    }

    #endregion

    #region API

    /// <summary>
    /// Sets Tag, then handles each child tag according to its name and bind attributes. In every
    /// case the new template is added to Children before its own subtree is built and OnBuild runs.
    /// </summary>
    public void BuildChildren(UTXmlParser.Tag tag)
    {
        Tag = tag;
        // build and add template's children
        foreach (UTXmlParser.Tag childTag in tag.Children)
        {
            UTXmlParser.Attribute childName = childTag.FindAttribute("name"); // extendable
            UTXmlParser.Attribute bindName = childTag.FindAttribute("bind"); // inlineable
            // With both name and bind, the bound node is deactivated and an active copy is placed
            // under the same parent, so the node serves only as a prototype. For example,
            // bind="row" name="row1" clones row and names the clone row1.
            if (childName != null && bindName != null) // inline
            {
                GameObject template = FindNode(bindName.Value);
                template.SetActive(false);
                GameObject clonedTemplate = (Instantiate(template)) as GameObject;
                clonedTemplate.transform.parent = template.transform.parent;
                clonedTemplate.SetActive(true);
                TemplateBase t1 = InstantiateTemplate(clonedTemplate, childTag.Name);
                AddTemplate(t1);
                t1.name = childName.Value;
                t1.BuildChildren(childTag);
                t1.OnBuild();
            }
            else if (bindName != null) // extend
            {
                GameObject template = FindNode(bindName.Value);
                TemplateBase t1 = InstantiateTemplate(template, childTag.Name);
                AddTemplate(t1);
                t1.Tag = childTag;
                t1.BuildChildren(childTag);
                t1.OnBuild();
            }
            else if (childName != null) // create
            {
                GameObject template = new GameObject(childName.Value);
                template.transform.parent = transform;
                TemplateBase t1 = InstantiateTemplate(template, childTag.Name);
                AddTemplate(t1);
                t1.name = childName.Value;
                t1.BuildChildren(childTag);
                t1.OnBuild();
            }
            else // anonymous
            {
                TemplateBase t0 = InstantiateTemplate(gameObject, childTag.Name);
                AddTemplate(t0);
                t0.BuildChildren(childTag);
                t0.OnBuild();
            }
        }
    }

    /// <summary>
    /// Runs depth first, parent before children. A template without a Tag skips its own OnSetup but
    /// still sets up its children.
    /// </summary>
    public void SetupChildren()
    {
        if (Tag != null)
        {
            OnSetup(Tag);
        }
        foreach (TemplateBase t in Children)
        {
            t.SetupChildren();
        }
    }

    /// <summary>
    /// Unlike SetupChildren, this calls OnStart on every template, whether or not it has a Tag.
    /// </summary>
    public void StartChildren()
    {
        OnStart();
        foreach (TemplateBase t in Children)
        {
            t.StartChildren();
        }
    }

    /// <summary>
    /// Adds a template component of the given type name to this object and makes it a child. The
    /// new template has no Tag and gets no OnBuild call.
    /// </summary>
    public TemplateBase AddTemplate(string name)
    {
        TemplateBase t = InstantiateTemplate(gameObject, name);
        AddTemplate(t);
        return t;
    }

    public void AddTemplate(TemplateBase template)
    {
        Children.Add(template);
        template.Parent = this;
    }

    /// <summary>
    /// Checks direct children only and returns the first match. The name comparison is case
    /// sensitive here, unlike in FindTemplate.
    /// </summary>
    public TemplateBase GetChildTemplate(string name)
    {
        foreach (TemplateBase t in Children)
        {
            if (t.name == name)
            {
                return t;
            }
        }
        return null;
    }

    public T GetChildTemplate<T>() where T : TemplateBase
    {
        foreach (TemplateBase t in Children)
        {
            if (t is T)
            {
                return t as T;
            }
        }
        return null;
    }

    public T GetChildTemplate<T>(string name) where T : TemplateBase
    {
        foreach (TemplateBase t in Children)
        {
            if (t is T && t.name == name)
            {
                return t as T;
            }
        }
        return null;
    }

    /// <summary>
    /// Builds a new list on each call and returns an empty one when nothing matches.
    /// </summary>
    public IEnumerable<TemplateBase> GetChildrenTemplate(string name)
    {
        List<TemplateBase> templates = new List<TemplateBase>();
        foreach (TemplateBase t in Children)
        {
            if (t.name == name)
            {
                templates.Add(t);
            }
        }
        return templates;
    }

    public IEnumerable<T> GetChildrenTemplate<T>() where T : TemplateBase
    {
        List<T> templates = new List<T>();
        foreach (TemplateBase t in Children)
        {
            if (t is T)
            {
                templates.Add(t as T);
            }
        }
        return templates;
    }

    public IEnumerable<T> GetChildrenTemplate<T>(string name) where T : TemplateBase
    {
        List<T> templates = new List<T>();
        foreach (TemplateBase t in Children)
        {
            if (t is T && t.name == name)
            {
                templates.Add(t as T);
            }
        }
        return templates;
    }

    /// <summary>
    /// Searches this template and then its descendants, depth first, by object name, ignoring case.
    /// Anonymous children share their parent's object, so the parent matches first.
    /// </summary>
    public TemplateBase FindTemplate(string name)
    {
        if (gameObject.name.Equals(name, StringComparison.OrdinalIgnoreCase))
        {
            return this;
        }
        foreach (TemplateBase t in Children)
        {
            TemplateBase t1 = t.FindTemplate(name);
            if (t1 != null)
            {
                return t1;
            }
        }
        return null;
    }

    public T FindTemplate<T>(string name) where T : TemplateBase
    {
        if (gameObject.name.Equals(name, StringComparison.OrdinalIgnoreCase) && this is T)
        {
            return this as T;
        }
        foreach (TemplateBase t in Children)
        {
            T t1 = t.FindTemplate<T>(name);
            if (t1 != null)
            {
                return t1;
            }
        }
        return null;
    }

    /// <summary>
    /// Returns this template itself if it already is a T, before any child is checked.
    /// </summary>
    public T FindTemplate<T>() where T : TemplateBase
    {
        if (this is T)
        {
            return this as T;
        }
        foreach (TemplateBase t in Children)
        {
            T t1 = t.FindTemplate<T>();
            if (t1 != null)
            {
                return t1;
            }
        }
        return null;
    }

    /// <summary>
    /// Searches outward: this template and its direct children, then the same for each ancestor up
    /// to the root, so the nearest match wins. For example, from a child of options, a sibling
    /// named volume is found before a volume under the root.
    /// </summary>
    public TemplateBase ResolveTemplate(string name)
    {
        return ResolveTemplate(this, name);
    }

    public T ResolveTemplate<T>(string name) where T : TemplateBase
    {
        return ResolveTemplate<T>(this, name);
    }

    public T ResolveTemplate<T>() where T : TemplateBase
    {
        return ResolveTemplate<T>(this);
    }

    /// <summary>
    /// Finds a scene object at or below this one by name, ignoring case. If none matches, it logs
    /// an error and returns null.
    /// </summary>
    public GameObject FindNode(string name)
    {
        GameObject go = FindNodeWide(gameObject, name);
        if (go != null)
        {
            return go.gameObject;
        }
        if (go == null)
        {
            Debug.LogError(String.Format("Node can't be fount in hierarchy: {0}", name));
        }
        return null;
    }

    /// <summary>
    /// Deactivates the object after 1.1 times the given delay, so 2 seconds becomes 2.2. Invoke
    /// looks the method up by its name string, so renaming InvokedDisableAfter breaks this without
    /// a compile error.
    /// </summary>
    public void DisableAfter(float seconds)
    {
        Invoke("InvokedDisableAfter", seconds * 1.1f);
    }

    public void ShownAfter()
    {
        ShownAfter(0);
    }

    /// <summary>
    /// Invoke looks the method up by its name string, so it must match InvokedShownAfter exactly.
    /// </summary>
    public void ShownAfter(float seconds)
    {
        Invoke("InvokedShownAfter", seconds);
    }


    #endregion

    #region Utils

    private TemplateBase FindRoot()
    {
        TemplateBase root = this;
        while (root.Parent != null)
        {
            root = root.Parent;
        }
        return root;
    }

    /// <summary>
    /// The string form of AddComponent resolves "Template" plus ToTitle of the tag name, so each
    /// tag name must map to one of the Template classes. If no such component can be added, it logs
    /// an error and returns null.
    /// </summary>
    private TemplateBase InstantiateTemplate(GameObject go, string name)
    {
        TemplateBase template = go.AddComponent("Template" + name.ToTitle()) as TemplateBase;
        if (template != null)
        {
            return template;
        }
        Debug.LogError(String.Format("Template can't be instantiated: {0}", name));
        return null;
    }

    /// <summary>
    /// Checks the object itself, then all of its direct children, before recursing into each child
    /// in turn. A deep match under the first child still beats a grandchild under the second.
    /// </summary>
    private GameObject FindNodeWide(GameObject go, string name)
    {
        if (go.name.Equals(name, StringComparison.OrdinalIgnoreCase))
        {
            return go;
        }
        foreach (Transform t in go.transform)
        {
            if (t.name.Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                return t.gameObject;
            }
        }
        foreach (Transform t in go.transform)
        {
            GameObject g = FindNodeWide(t.gameObject, name);
            if (g != null)
            {
                return g;
            }
        }
        return null;
    }

    /// <summary>
    /// Shared recursive step of the public ResolveTemplate overloads. It climbs Parent links and
    /// returns null once the root has been checked without a match.
    /// </summary>
    private TemplateBase ResolveTemplate(TemplateBase t, string name)
    {
        if (t.name == name)
        {
            return t;
        }
        TemplateBase t1 = t.GetChildTemplate(name);
        if (t1 != null)
        {
            return t1;
        }
        if (t.Parent != null)
        {
            return ResolveTemplate(t.Parent, name);
        }
        return null;
    }

    private T ResolveTemplate<T>(TemplateBase t, string name) where T : TemplateBase
    {
        if (t.name == name && t is T)
        {
            return t as T;
        }
        T t1 = t.GetChildTemplate<T>(name);
        if (t1 != null)
        {
            return t1;
        }
        if (t.Parent != null)
        {
            return ResolveTemplate<T>(t.Parent, name);
        }
        return null;
    }

    /// <summary>
    /// An ancestor that is itself a T is returned before its children are looked at.
    /// </summary>
    private T ResolveTemplate<T>(TemplateBase t) where T : TemplateBase
    {
        if (t is T)
        {
            return t as T;
        }
        T t1 = t.GetChildTemplate<T>();
        if (t1 != null)
        {
            return t1;
        }
        if (t.Parent != null)
        {
            return ResolveTemplate<T>(t.Parent);
        }
        return null;
    }

    private void InvokedDisableAfter()
    {
        gameObject.SetActive(false);
    }

    private void InvokedShownAfter()
    {
        OnShown();
    }

    #endregion
}
