/*
 * Holds an ordered, COM-visible list of IWACL entries in an ArrayList and offers lookup, removal
 * and copying either by id or by position. Add drops null entries and entries with a null or empty
 * id, while AddRange and Clone(IWACLs) append whatever the source enumerates. Lookups and removals
 * by id ignore case and act only on the first match, so later entries with the same id are
 * reachable only by index. Access by index throws RangeException for anything outside 0..Count-1.
 */
namespace weldaVo.iwObjects
{
  using System;
  using System.Runtime.InteropServices;
  using System.Collections;
  using System.Reflection;
  using IWInterfaces;

  [Guid("FB23AF50-3989-4E41-8288-5DFE4A7F20AE"), ProgId("weldaVo.iwObjects.WACLs")]
  [ClassInterface(ClassInterfaceType.None), ComVisible(true), Serializable]
  [DefaultMember("Name")]
  public class WACLs : IWACLs, IEnumerable
  {
    public WACLs()
    {
      _acls = new ArrayList();
    }

    public int Count
    {
      get
      {
        return _acls.Count;
      }
    }

    public void Add(IWACL acl)
    {
      if ((acl != null) && !string.IsNullOrEmpty(acl.id))
      {
        _acls.Add(acl);
      }
    }

    public void AddRange(IWACLs acls)
    {
      if (acls != null)
      {
        foreach (IWACL acl in acls)
        {
          _acls.Add(acl);
        }
      }
    }

    public void Clear()
    {
      _acls.Clear();
    }

    public IEnumerator GetEnumerator()
    {
      return _acls.GetEnumerator();
    }

    /// <summary>
    /// Scans in list order and returns the first entry whose id matches ignoring case; for example
    /// "ab" finds an entry with id "AB". Null slots are skipped. Returns null when id is null or
    /// empty, or when nothing matches.
    /// </summary>
    public virtual IWACL ItemById(string id)
    {
      if (string.IsNullOrEmpty(id))
      {
        return null;
      }

      IWACL acl = null;
      IWACL foundAcl = null;

      for (int cnt = 0; cnt < _acls.Count; cnt++)
      {
        acl = (IWACL)_acls[cnt];

        if (acl != null)
        {
          if (string.Compare(acl.id, id, true) == 0)
          {
            foundAcl = acl;
            break;
          }
        }
      }

      return foundAcl;
    }

    public virtual IWACL ItemByIndex(int index)
    {
      if ((index < 0) || (index >= _acls.Count)) throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);

      return (_acls[index] as IWACL);
    }

    /// <summary>
    /// Only the first case-insensitive match is removed. The break right after RemoveAt also stops
    /// the loop from skipping the element that shifts down into the freed index.
    /// </summary>
    public void RemoveById(string id)
    {
      if (string.IsNullOrEmpty(id))
      {
        return;
      }

      IWACL acl;

      for (int cnt = 0; cnt < _acls.Count; cnt++)
      {
        acl = (IWACL)_acls[cnt];

        if (acl != null)
        {
          if (string.Compare(acl.id, id, true) == 0)
          {
            _acls.RemoveAt(cnt);
            break;
          }
        }
      }
    }

    public void RemoveByIndex(int index)
    {
      if ((index < 0) || (index >= _acls.Count)) throw new RangeException(RangeException.RangeErrors.IndexOutOfRange);

      _acls.RemoveAt(index);
    }

    /// <summary>
    /// Appends copies of the source entries after the existing ones rather than replacing them, so
    /// calling Clear first gives an exact copy.
    /// </summary>
    public void Clone(IWACLs acls)
    {
      if (acls != null)
      {
        foreach (IWACL acl in acls)
        {
          _acls.Add(acl.Clone());
        }
      }
    }

    /// <summary>
    /// Builds the copy through Add, so any cloned entry with a null or empty id is left out of the
    /// result.
    /// </summary>
    public IWACLs Clone()
    {
      WACLs cloned = new WACLs();
      foreach (IWACL acl in _acls)
      {
        cloned.Add(acl.Clone());
      }
      return cloned;
    }

    /// <summary>
    /// Backing list in insertion order; entries are read back by casting to IWACL.
    /// </summary>
    private ArrayList _acls;
  }
}
