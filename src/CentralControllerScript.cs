/*
 * Keeps one GameObjectPool per prefab and offers matching Create and Unspawn methods that send
 * each request to that pool. CreateObjectReserves is the only code that assigns the pool fields.
 * Until it runs, and for any prefab left unassigned, the pool is null and its Create and Unspawn
 * calls do nothing. Each pool is built with InitializeGameObject as its callback, which uses
 * SendMessage to give objects this controller and the MCP object. UnSpawnAll asks every pool that
 * exists to unspawn all of its objects.
 */
using UnityEngine;
using AgentDestruct;




public class CentralControllerScript : MonoBehaviour
{
    /// <summary>
    /// The number of instances each pool pre-populates in CreateObjectReserves. The pool
    /// constructor is given twice this value.
    /// </summary>
    public int NumberOfMultiEffectPreInstantiate = 5;
    public int NumberOfPlayerSBBulletPreInstantiate = 5;
    public int NumberOfEnemySBMisslePreInstantiate = 5;
    public int NumberOfIndoorMisslePreInstantiate = 5;
    public int NumberOfAASoundPlayerPreInstantiate = 5;
    public int NumberOfTrees01PreInstantiate = 5;
    public int NumberOfTurret01PreInstantiate = 5;
    public int NumberOfBonusObjectPreInstantiate = 5;
    public int NumberOfTank01PreInstantiate = 5;
    public int NumberOfRobot01PreInstantiate = 5;
    public int NumberOfEnemyShip01PreInstantiate = 5;
    public int NumberOfWall01PreInstantiate = 5;
    public int NumberOfWall02PreInstantiate = 5;
    public int NumberOfRiver01PreInstantiate = 5;
    public int NumberOfRoadWayPreInstantiate = 5;
    public int NumberOfSnow01PreInstantiate = 5;
    public int NumberOfSnow02PreInstantiate = 5;

    /// <summary>
    /// Source prefabs for the pools. A null prefab leaves its pool null, and the matching Create
    /// and Unspawn methods then do nothing.
    /// </summary>
    public GameObject MultiEffectPrefab;
    public GameObject PlayerSBBulletPreFab;
    public GameObject IndoorMisslePrefab;
    public GameObject EnemySBMisslePrefab;
    public GameObject AASoundPlayerPreFab;
    public GameObject Trees01Prefab;
    public GameObject Turret01Prefab;
    public GameObject BonusObjectPrefab;
    public GameObject Tank01Prefab;
    public GameObject Robot01Prefab;
    public GameObject EnemyShip01Prefab;
    public GameObject Wall01Prefab;
    public GameObject Wall02Prefab;
    public GameObject River01Prefab;
    public GameObject RoadWayPrefab;
    public GameObject Snow01Prefab;
    public GameObject Snow02Prefab;

    /// <summary>
    /// InitializeGameObject sends whatever this holds at the moment it runs, so an object
    /// initialized before it is assigned receives null.
    /// </summary>
    public GameObject MCP; //megacube parent

    /// <summary>
    /// Null until CreateObjectReserves runs, and still null afterwards if the matching prefab is
    /// unassigned.
    /// </summary>
    private GameObjectPool MultiEffectPool;
    private GameObjectPool PlayerSBBulletPool;
    private GameObjectPool IndoorMisslePool;
    private GameObjectPool EnemySBMisslePool;
    private GameObjectPool AASoundPlayerPool;
    private GameObjectPool Trees01Pool;
    private GameObjectPool Turret01Pool;
    private GameObjectPool BonusObjectPool;
    private GameObjectPool Tank01Pool;
    private GameObjectPool Robot01Pool;
    private GameObjectPool EnemyShip01Pool;
    private GameObjectPool Wall01Pool;
    private GameObjectPool Wall02Pool;
    private GameObjectPool River01Pool;
    private GameObjectPool RoadWayPool;
    private GameObjectPool Snow01Pool;
    private GameObjectPool Snow02Pool;

    /// <summary>
    /// Returns null for a missing prefab instead of failing, and the spawn helpers treat a null
    /// pool as a no-op. Otherwise it builds the pool with twice the count, passes
    /// InitializeGameObject as the callback and false as the last argument, then pre-populates it.
    /// For example, a count of 5 passes 10 to the constructor and pre-populates 5.
    /// </summary>
    private GameObjectPool MakePool(GameObject prefab, int preInstantiate)
    {
        if (prefab == null)
        {
            return null;
        }

        var pool = new GameObjectPool(prefab,
            preInstantiate * 2,
            InitializeGameObject,
            false);

        pool.PrePopulate(preInstantiate);
        return pool;
    }

    /// <summary>
    /// These helpers pass the call on only when the pool exists, so the public methods never need
    /// to check for null themselves.
    /// </summary>
    private static void SpawnFrom(GameObjectPool pool, Vector3 position, Quaternion rotation, int identity)
    {
        if (pool != null)
        {
            pool.Spawn(position, rotation, identity);
        }
    }

    private static void UnspawnTo(GameObjectPool pool, GameObject instance)
    {
        if (pool != null)
        {
            pool.Unspawn(instance);
        }
    }

    private static void UnspawnEverything(GameObjectPool pool)
    {
        if (pool != null)
        {
            pool.UnspawnAll();
        }
    }

    /// <summary>
    /// Assigns all seventeen pool fields from their prefab and count fields. It must run before any
    /// Create or Unspawn call can have an effect.
    /// </summary>
    public void CreateObjectReserves()
    {
        MultiEffectPool = MakePool(MultiEffectPrefab, NumberOfMultiEffectPreInstantiate);
        EnemySBMisslePool = MakePool(EnemySBMisslePrefab, NumberOfEnemySBMisslePreInstantiate);
        PlayerSBBulletPool = MakePool(PlayerSBBulletPreFab, NumberOfPlayerSBBulletPreInstantiate);
        IndoorMisslePool = MakePool(IndoorMisslePrefab, NumberOfIndoorMisslePreInstantiate);
        AASoundPlayerPool = MakePool(AASoundPlayerPreFab, NumberOfAASoundPlayerPreInstantiate);
        Trees01Pool = MakePool(Trees01Prefab, NumberOfTrees01PreInstantiate);
        Turret01Pool = MakePool(Turret01Prefab, NumberOfTurret01PreInstantiate);
        BonusObjectPool = MakePool(BonusObjectPrefab, NumberOfBonusObjectPreInstantiate);
        Tank01Pool = MakePool(Tank01Prefab, NumberOfTank01PreInstantiate);
        Robot01Pool = MakePool(Robot01Prefab, NumberOfRobot01PreInstantiate);
        EnemyShip01Pool = MakePool(EnemyShip01Prefab, NumberOfEnemyShip01PreInstantiate);
        Wall01Pool = MakePool(Wall01Prefab, NumberOfWall01PreInstantiate);
        Wall02Pool = MakePool(Wall02Prefab, NumberOfWall02PreInstantiate);
        River01Pool = MakePool(River01Prefab, NumberOfRiver01PreInstantiate);
        RoadWayPool = MakePool(RoadWayPrefab, NumberOfRoadWayPreInstantiate);
        Snow01Pool = MakePool(Snow01Prefab, NumberOfSnow01PreInstantiate);
        Snow02Pool = MakePool(Snow02Prefab, NumberOfSnow02PreInstantiate);
    }

    /// <summary>
    /// Pool callback that sends SetCentralController with this controller and SetMCPConnection with
    /// MCP to every component on the target. DontRequireReceiver means objects without those
    /// methods cause no error.
    /// </summary>
    public void InitializeGameObject(GameObject target)
    {
        target.SendMessage("SetCentralController", this, SendMessageOptions.DontRequireReceiver);
        target.SendMessage("SetMCPConnection", MCP, SendMessageOptions.DontRequireReceiver);
    }

    /// <summary>
    /// This uses the same name as the message InitializeGameObject sends, so a SetMCPConnection
    /// message sent to this controller's GameObject also updates MCP here.
    /// </summary>
    public void SetMCPConnection(GameObject MCP)
    {
        this.MCP = MCP;
    }

    /// <summary>
    /// Each Create method spawns from its own pool at the given position and rotation. Identity is
    /// passed to GameObjectPool.Spawn unchanged.
    /// </summary>
    public void CreateMultiEffect(Vector3 IncomingPosition, Quaternion IncomingRotation, int Identity)
    {
        SpawnFrom(MultiEffectPool, IncomingPosition, IncomingRotation, Identity);
    }

    public void CreateAASoundPlayer(Vector3 IncomingPosition, Quaternion IncomingRotation, int Identity)
    {
        SpawnFrom(AASoundPlayerPool, IncomingPosition, IncomingRotation, Identity);
    }

    public void CreatePlayerSBBullet(Vector3 IncomingPosition, Quaternion IncomingRotation, int Identity)
    {
        SpawnFrom(PlayerSBBulletPool, IncomingPosition, IncomingRotation, Identity);
    }

    public void CreateIndoorMissle(Vector3 IncomingPosition, Quaternion IncomingRotation, int Identity)
    {
        SpawnFrom(IndoorMisslePool, IncomingPosition, IncomingRotation, Identity);
    }

    public void CreateEnemySBMissle(Vector3 IncomingPosition, Quaternion IncomingRotation, int Identity)
    {
        SpawnFrom(EnemySBMisslePool, IncomingPosition, IncomingRotation, Identity);
    }

    public void CreateTrees01(Vector3 IncomingPosition, Quaternion IncomingRotation, int Identity)
    {
        SpawnFrom(Trees01Pool, IncomingPosition, IncomingRotation, Identity);
    }

    public void CreateTurret01(Vector3 IncomingPosition, Quaternion IncomingRotation, int Identity)
    {
        SpawnFrom(Turret01Pool, IncomingPosition, IncomingRotation, Identity);
    }

    public void CreateBonusObject(Vector3 IncomingPosition, Quaternion IncomingRotation, int Identity)
    {
        SpawnFrom(BonusObjectPool, IncomingPosition, IncomingRotation, Identity);
    }

    public void CreateTank01(Vector3 IncomingPosition, Quaternion IncomingRotation, int Identity)
    {
        SpawnFrom(Tank01Pool, IncomingPosition, IncomingRotation, Identity);
    }

    public void CreateRobot01(Vector3 IncomingPosition, Quaternion IncomingRotation, int Identity)
    {
        SpawnFrom(Robot01Pool, IncomingPosition, IncomingRotation, Identity);
    }

    public void CreateEnemyShip01(Vector3 IncomingPosition, Quaternion IncomingRotation, int Identity)
    {
        SpawnFrom(EnemyShip01Pool, IncomingPosition, IncomingRotation, Identity);
    }

    public void CreateWall01(Vector3 IncomingPosition, Quaternion IncomingRotation, int Identity)
    {
        SpawnFrom(Wall01Pool, IncomingPosition, IncomingRotation, Identity);
    }

    public void CreateWall02(Vector3 IncomingPosition, Quaternion IncomingRotation, int Identity)
    {
        SpawnFrom(Wall02Pool, IncomingPosition, IncomingRotation, Identity);
    }

    public void CreateRiver01(Vector3 IncomingPosition, Quaternion IncomingRotation, int Identity)
    {
        SpawnFrom(River01Pool, IncomingPosition, IncomingRotation, Identity);
    }

    public void CreateRoadWay(Vector3 IncomingPosition, Quaternion IncomingRotation, int Identity)
    {
        SpawnFrom(RoadWayPool, IncomingPosition, IncomingRotation, Identity);
    }

    public void CreateSnow01(Vector3 IncomingPosition, Quaternion IncomingRotation, int Identity)
    {
        SpawnFrom(Snow01Pool, IncomingPosition, IncomingRotation, Identity);
    }

    public void CreateSnow02(Vector3 IncomingPosition, Quaternion IncomingRotation, int Identity)
    {
        SpawnFrom(Snow02Pool, IncomingPosition, IncomingRotation, Identity);
    }

    /// <summary>
    /// Goes through the pools in field order and skips any pool that was never created.
    /// </summary>
    public void UnSpawnAll()
    {
        UnspawnEverything(MultiEffectPool);
        UnspawnEverything(PlayerSBBulletPool);
        UnspawnEverything(IndoorMisslePool);
        UnspawnEverything(EnemySBMisslePool);
        UnspawnEverything(AASoundPlayerPool);
        UnspawnEverything(Trees01Pool);
        UnspawnEverything(Turret01Pool);
        UnspawnEverything(BonusObjectPool);
        UnspawnEverything(Tank01Pool);
        UnspawnEverything(Robot01Pool);
        UnspawnEverything(EnemyShip01Pool);
        UnspawnEverything(Wall01Pool);
        UnspawnEverything(Wall02Pool);
        UnspawnEverything(River01Pool);
        UnspawnEverything(RoadWayPool);
        UnspawnEverything(Snow01Pool);
        UnspawnEverything(Snow02Pool);
    }

    /// <summary>
    /// Each Unspawn method returns an instance to one particular pool only, so callers must use the
    /// method that matches the object's type.
    /// </summary>
    public void UnspawnMultiEffect(GameObject target)
    {
        UnspawnTo(MultiEffectPool, target);
    }

    public void UnSpawnPlayerSBBullet(GameObject target)
    {
        UnspawnTo(PlayerSBBulletPool, target);
    }

    public void UnSpawnIndoorMissle(GameObject target)
    {
        UnspawnTo(IndoorMisslePool, target);
    }

    public void UnspawnEnemySBMissle(GameObject target)
    {
        UnspawnTo(EnemySBMisslePool, target);
    }

    public void UnspawnAASoundPlayer(GameObject target)
    {
        UnspawnTo(AASoundPlayerPool, target);
    }

    public void UnspawnTrees01(GameObject target)
    {
        UnspawnTo(Trees01Pool, target);
    }

    public void UnspawnTurret01(GameObject target)
    {
        UnspawnTo(Turret01Pool, target);
    }

    public void UnspawnBonusObject(GameObject target)
    {
        UnspawnTo(BonusObjectPool, target);
    }

    public void UnspawnTank01(GameObject target)
    {
        UnspawnTo(Tank01Pool, target);
    }

    public void UnspawnRobot01(GameObject target)
    {
        UnspawnTo(Robot01Pool, target);
    }

    public void UnspawnEnemyShip01(GameObject target)
    {
        UnspawnTo(EnemyShip01Pool, target);
    }

    public void UnspawnWall01(GameObject target)
    {
        UnspawnTo(Wall01Pool, target);
    }

    public void UnspawnWall02(GameObject target)
    {
        UnspawnTo(Wall02Pool, target);
    }

    public void UnspawnRiver01(GameObject target)
    {
        UnspawnTo(River01Pool, target);
    }

    public void UnspawnRoadWay(GameObject target)
    {
        UnspawnTo(RoadWayPool, target);
    }

    public void UnspawnSnow01(GameObject target)
    {
        UnspawnTo(Snow01Pool, target);
    }

    public void UnspawnSnow02(GameObject target)
    {
        UnspawnTo(Snow02Pool, target);
    }
}
