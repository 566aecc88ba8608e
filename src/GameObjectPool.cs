using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Reuses instances of one prefab. "all" lists every instance this pool has created, and
/// "available" holds the inactive ones waiting for Spawn.
/// </summary>
public class GameObjectPool
{
    private GameObject prefab;
    private Stack<GameObject> available;
    private List<GameObject> all;
    private Action<GameObject> initializationFunction;
    private bool setActiveRecursively;

    public GameObjectPool(GameObject prefab, int initialCapacity,
                          Action<GameObject> initializationFunction,
                          bool setActiveRecursively)
    {
        this.prefab = prefab;

        // Capacity only presizes the collections. Zero or negative falls back to the default
        // sizes, and no objects are created here.
        if (initialCapacity > 0)
        {
            available = new Stack<GameObject>(initialCapacity);
            all = new List<GameObject>(initialCapacity);
        }
        else
        {
            available = new Stack<GameObject>();
            all = new List<GameObject>();
        }

        this.initializationFunction = initializationFunction;
        this.setActiveRecursively = setActiveRecursively;
    }

    /// <summary>
    /// Gets a game object from the pool if available, if not it creates a
    /// new instance of the prefab.
    /// </summary>
    /// <param name="position">The starting world position.</param>
    /// <param name="rotation">The starting orientation of this game object.</param>
    public GameObject Spawn(Vector3 position, Quaternion rotation, int identity)
    {
        GameObject obj = null;
        // Unity's overloaded null check treats destroyed objects as null, so popping continues
        // past them and a dead instance is never handed out.
        while (obj == null && available.Count > 0)
        {
            obj = available.Pop();
        }

        if (obj == null)
        {
            
            // With no prefab and an empty stack, Spawn returns null, so callers must check the
            // result.
            if (prefab == null)
            {
                return null;
            }

            obj = GameObject.Instantiate(prefab, position, rotation);
            if (initializationFunction != null)
            {
                // The initialization callback runs once per instance, when it is created, and not
                // again when the instance is reused.
                initializationFunction(obj);
            }
            all.Add(obj);
        }
        else
        {
            Transform objTransform = obj.transform;
            objTransform.position = position;
            objTransform.rotation = rotation;
            SetActive(obj, true);
        }

        // Configure receives identity on every spawn, whether the object is new or reused, so
        // per-use setup belongs there. Objects without that method are passed over.
        obj.SendMessage("Configure", identity, SendMessageOptions.DontRequireReceiver);// on the object to be spawned
        return obj;
    }

    /// <summary>
    /// Places a game object back into the pool, available to be reused.
    /// Deactivates the object, so that it remains in the scene but isn't visible.
    /// </summary>
    /// <param name="obj">The object to be placed back into the pool.</param>
    public bool Unspawn(GameObject obj)
    {
        if (obj == null)
        {
            return false;
        }

        // This check keeps a double Unspawn from pushing the same object twice, which would let
        // two Spawn calls return it.
        if (!available.Contains(obj))
        {
            available.Push(obj);
            SetActive(obj, false);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Instantiates the given number of game objects without
    /// placing them into the users scene.
    /// This is used to allocate store game objects so that
    /// the game can avoid performance stalls later.
    /// </summary>
    /// <param name="count">The number of game objects to allocate.</param>
    public void PrePopulate(int count)
    {
        if (count <= 0 || prefab == null)
        {
            return;
        }
        // Every object is spawned before any is returned. Unspawning inside the first loop would
        // let the next Spawn reuse that object instead of creating a new one.
        GameObject[] objs = new GameObject[count];
        for (int i = 0; i < count; ++i)
        {
            objs[i] = Spawn(Vector3.zero, Quaternion.identity, 0);
            if (objs[i] != null)
            {
                // Each pre-made object is switched off as soon as it exists, so none of them stay
                // active at the origin.
                SetActive(objs[i], false);
            }
        }
        for (int i = 0; i < count; ++i)
        {
            Unspawn(objs[i]);
        }
    }

    /// <summary>
    /// Packs up all game objects managed by this store back into the store
    /// so that they are ready to be reused.
    /// </summary>
    public void UnspawnAll()
    {
        for (int i = 0, count = all.Count; i < count; ++i)
        {
            GameObject obj = all[i];
            // Inactive objects are skipped because they are already waiting in the available
            // stack.
            if (obj != null && obj.activeSelf)
            {
                Unspawn(obj);
            }
        }
    }

    /// <summary>
    /// Sends to all GOPool managed TMP Panels, a message that the level mode is about to change
    /// </summary>
    public void TellAllInPoolModeIsOver()
    {
        for (int i = 0, count = all.Count; i < count; ++i)
        {
            GameObject obj = all[i];
            if (obj != null && obj.activeSelf)
            {
                // The message is sent with the default options, so an active object with no
                // ModeIsOver receiver anywhere in its hierarchy logs an error.
                obj.BroadcastMessage("ModeIsOver");// The TMP Panel Manager is not previewed in the inspector, so has to be accessed in this indirect way
            }
        }
    }



    /// <summary>
    /// Unspawn all the managed game objects and stop tracking them.
    /// </summary>
    public void Clear()
    {
        UnspawnAll();
        // After Clear, the pool stops tracking its objects. They stay in the scene, inactive, and
        // are not reused.
        available.Clear();
        all.Clear();
    }

    /// <summary>
    /// Return how many game objects are currently active.
    /// </summary>
    public int GetActiveCount()
    {
        // Example: 10 instances created with 3 waiting in the stack gives 7 active.
        return all.Count - available.Count;
    }
    
    /// <summary>
    /// Return how many game objects are currently available.
    /// </summary>
    public int GetAvailableCount()
    {
        return available.Count;
    }

    /// <summary>
    /// Get the prefab for this store.
    /// </summary>
    public GameObject GetPrefab()
    {
        return prefab;
    }

    /// <summary>
    /// For each game object in this store, apply the given function.
    /// </summary>
    /// <param name="func">The function to apply.</param>
    /// <param name="activeOnly">If true, the function will only be applied
    /// to active game objects.  Otherwise, it is applied to both active
    /// and available objects.</param>
    public void ForEach(Action<GameObject> func, bool activeOnly)
    {
        for (int i = 0, count = all.Count; i < count; ++i)
        {
            GameObject obj = all[i];
            if (obj != null && (!activeOnly || obj.activeSelf))
            {
                func(obj);
            }
        }
    }

    private void SetActive(GameObject obj, bool val)
    {
        // This choice is fixed at construction and applies both when a reused object is
        // reactivated and when it is unspawned.
        if (setActiveRecursively)
        {
            AgentDestruct.UnityCompat.SetActiveRecursively(obj, val);
        }
        else
        {
            obj.SetActive(val);
        }
    }
}
