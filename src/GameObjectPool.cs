/*
 * Keeps instances of one prefab for reuse. Borrow hands out the first free live instance,
 * activated, or instantiates a new one, and Return or ReturnAll deactivate instances and mark them
 * free again. Each scan drops entries whose GameObject has been destroyed, so Size can shrink.
 * BorrowedCount tracks lent instances and ReturnAll resets it to zero.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// optimize the game only once
/// rec target
/// </summary>

public class GameObjectPool {
    
    #region inner
    /// <summary>
    /// One pooled instance; borrowable true means it is free to lend.
    /// </summary>
    class Poolable {
//        instance object
        public GameObject obj;
//        whether lent
        public bool borrowable;
    }
    #endregion

    #region field
    private GameObject _prefab;
    private List<Poolable> _poolables = new List<Poolable>();
    private int _borrowedCount = 0;
    #endregion

    #region property
    public int Size {
        get { return this._poolables.Count; }
    }
    public int BorrowedCount {
        get { return this._borrowedCount; }
    }
    #endregion

    #region constructor
    public GameObjectPool(GameObject prefab) {
        this._prefab = prefab;
    }
    #endregion

    #region method
    private Poolable CreateObject() {
//        clone object
        GameObject obj = GameObject.Instantiate (_prefab);
        // Keeps the prefab's name instead of Unity's "(Clone)" suffix.
        obj.name = _prefab.name;

        return new Poolable () {
            obj = obj,
            borrowable = true
        };
    }
//    lend the object，undo  active true
    public GameObject Borrow() {
//        chang and own free ,if had,recycled, remake one
        Poolable item;
        for (int i = 0; i < _poolables.Count; i++) {
            item = _poolables [i];
            if (item.borrowable) {
                // Unity reports destroyed objects as null; the index steps back so the entry after
                // RemoveAt is not skipped.
                if (item.obj == null) {
                    _poolables.RemoveAt (i);
                    i--;
                } else {
                    item.borrowable = false;
                    _borrowedCount++;
                    item.obj.SetActive (true);
                    return item.obj;
                }
            }
        }
        
        // A new instance is not activated here, so it keeps the prefab's active state.
        item = CreateObject ();
        _poolables.Add (item);
        item.borrowable = false;
        _borrowedCount++;
        return item.obj;
    }
//    return target and disposable
    public void Return(GameObject obj) {
        if (obj == null) {
            return;    
        }
//       chack yes not not in compiled，safe recycle
        for (int i = 0; i < _poolables.Count; i++) {
            Poolable item = _poolables [i];
            if (item.obj == null) {
                _poolables.RemoveAt (i);
                i--;
            } else if (item.obj.Equals (obj)) {
                if (item.borrowable) {
                    Debug.LogWarning("Returning object matches a borrowable object: " + obj.name);
                }
                item.obj.SetActive (false);
                item.borrowable = true;
                _borrowedCount--;

                return;
            }
        }
        
        // Objects not from this pool are left untouched apart from the warning.
        Debug.LogWarning ("Returning object does not belong to the pool: " + obj.name);
    }
//  return all object and recycle disactive
    public void ReturnAll() {
        for (int i = 0; i < _poolables.Count; i++) {
            Poolable item = _poolables [i];
            if (item.obj == null) {
                _poolables.RemoveAt (i);
                i--;
            } else {
                item.obj.SetActive (false);
                item.borrowable = true;
            }
        }

        // Reset outright, since every live entry is now free.
        _borrowedCount = 0;
    }
    #endregion
    
    
}
