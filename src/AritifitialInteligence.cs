/*
 * A base MonoBehaviour for AI-driven units that keeps a queue of assignments and a list of found
 * targets. Start sets up an optional NavMeshAgent, finds the scene, and starts two coroutines: one
 * repeats a forward obstacle raycast every 2 seconds, the other scans all targetables, waits 3
 * seconds, then picks the nearest listed target as CurrentTarget. Each frame, Update refills an
 * empty queue with a patrol move, advances the first uncompleted assignment, then calls movement,
 * control and weapon hooks that are empty here. The Order_ methods queue new assignments, and
 * their force flag replaces the whole queue. Death runs once and tears down navigation, targeting
 * and reward state before calling OnDeath.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using System;

using JsonFx.Json;

/// <summary>
/// Only GeneratePatrolPointAroundSceneSizes reads this here: GROUND adds the scene's
/// SceneHeightError to the patrol point's y.
/// </summary>
public enum AritifitialInteligenceType
{
    GROUND,
    AIR
}

public enum AritifitialInteligenceBehaviour
{
    PATROL_AND_ATTACK,
    PATROL
}

/// <summary>
/// With NAVMESH, SetupMovement fetches a NavMeshAgent from this object and logs an error if there
/// is none.
/// </summary>
public enum AritifitialInteligenceMovementType
{
    DEFAULT,
    NAVMESH
}

/// <summary>
/// SHOOTRAYS is the only value, and it runs a single forward raycast in
/// UpdateShootraysObstacleAvoidance.
/// </summary>
public enum AritifitialInteligenceObstacleAvoidanceType
{
    SHOOTRAYS
}

public enum AritifitialInteligenceSearchTargetsMode
{
    FULL_SEARCH,
    OPTIMIZED_SEARCH
}

public enum AritifitialInteligencePreset
{
    EASY,
    AVERAGE,
    HARD
}

public class AritifitialInteligence : MonoBehaviour
{
    /// <summary>
    /// Seconds between obstacle checks in UpdateByTime.
    /// </summary>
    private const float UPDATE_TIME = 2.0f;
    /// <summary>
    /// Seconds waited after each target scan before OnTargetsSearchComplete and target selection.
    /// </summary>
    private const float SEARCH_TARGETS_TIME = 3.0f;

    /// <summary>
    /// Found once in Start and may stay null; patrol points then have zero extent and sit at the
    /// world origin.
    /// </summary>
    private SceneBehaviour _scene;

    [Header("Type of AI")]
    public AritifitialInteligenceType _type;

    [Header("Movement type")]
    public AritifitialInteligenceMovementType _movementType;

    [Header("Obstacle Avoidance")]
    public AritifitialInteligenceObstacleAvoidanceType _obstacleAvoidance;

    [Header("Preset")]
    public AritifitialInteligencePreset _preset = AritifitialInteligencePreset.HARD;
    
    [Header("Behaviour")]
    public AritifitialInteligenceBehaviour _behaviour = AritifitialInteligenceBehaviour.PATROL_AND_ATTACK;
    
    [Header("Search Targets mode")]
    public AritifitialInteligenceSearchTargetsMode _searchTargetsMode = AritifitialInteligenceSearchTargetsMode.FULL_SEARCH;

    /// <summary>
    /// FIFO queue: ProcessCurrentAssigments drops null and completed entries every frame, and the
    /// first one left becomes current.
    /// </summary>
    [Header("AI assigments")]
    public List<AritifitialInteligenceAssigment> _assigmentsList = new List<AritifitialInteligenceAssigment>();

    /// <summary>
    /// Holds only the latest scan, because SearchTargets clears it first; entries get in only
    /// through AddTarget.
    /// </summary>
    [Header("AI Targets")]
    public List<VehicelTargetibles> _targetiblesList = new List<VehicelTargetibles>();
    /// <summary>
    /// Matched by reference in IsIgnoreTarget, and duplicates are allowed.
    /// </summary>
    public List<Targetable> _ignoreTargetable = new List<Targetable>();
    
    public AritifitialInteligenceAssigment _currentAssigment;
    public VehicelTargetibles _currentTargetible;
    
    [Header("Detect if AI will be do something to long")]
    public bool _detectLongTimeAssigments = true;

    [Header("AI can control vehicle")]
    public bool _controlMovement = true;
    
    [Header("AI can control weapons")]
    public bool _controlWeapon = true;

    /// <summary>
    /// Example: a scene 200 wide with scale 0.5 gives patrol x values in [-50, 50].
    /// </summary>
    [Header("1f - Patroll all scene size, 0.5f - 50% of scene, etc")]
    public float _movementPatrolSceneSizeScale = 1.0f;
    public float _movementTargetReachRadius = 20.0f;
    public float _attackTargetReachRadius = 40.0f;

    private NavMeshAgent _navMesh;

    /// <summary>
    /// Starts true, so the path counts as free until the first raycast runs.
    /// </summary>
    private bool _obstacleAvoidanceForwardPathIsFree = true;

    [Header("Death information")]
    public int _destroyObjectAfterDeathDelay;
    public GameObject _deathEffect;
    /// <summary>
    /// Set by Death; after that, Damage and further Death calls return at once.
    /// </summary>
    protected bool _isDead;

    [Header("Reward (NEED LINK IT!)")]
    public KillReward _rewardFromKill;

    /// <summary>
    /// The getter calls GetComponent whenever the cache is null, so Death finds and disables an
    /// agent even when the movement type is DEFAULT.
    /// </summary>
    protected NavMeshAgent NavMesh { 
        get {
            if (_navMesh == null) {
                _navMesh = GetComponent<NavMeshAgent>();
            }

            return _navMesh;
        }
        private set {
            _navMesh = value;
        }
     }

    public AritifitialInteligenceAssigment CurrentAssigment{
        get {
            return _currentAssigment;
        }
        // ProcessCurrentAssigments assigns this every frame, and the reference check keeps the
        // same assignment from being reinitialized each time.
        set {
            if (_currentAssigment != value) {
                _currentAssigment = value;
                OnChangeCurrentAssigment(_currentAssigment);
            }
        }
    }

    /// <summary>
    /// Setting the same target again, or a new entry for the same object (each scan makes new
    /// entries), does not call OnChangeCurrentTarget.
    /// </summary>
    public VehicelTargetibles CurrentTarget {
        get {
            return _currentTargetible;
        }
        set {
            // Any switch between null and a target always fires the hook.
            if (_currentTargetible != value && (_currentTargetible == null || value == null || _currentTargetible.Target != value.Target)) {
                _currentTargetible = value;
                OnChangeCurrentTarget(_currentTargetible);
            }
        }
    }

    /// <summary>
    /// StartCoroutine runs each coroutine up to its first yield right away, so the first obstacle
    /// check and the first scan happen during Start.
    /// </summary>
    protected virtual void Start() {
        SetupMovement();
        SetupScene();
        StartCoroutine(UpdateByTime());
        StartCoroutine(UpdateSearchTargets());
    }

    private void SetupMovement() {
        if (_movementType == AritifitialInteligenceMovementType.NAVMESH) {
            NavMesh = GetComponent<NavMeshAgent>();

            if (NavMesh == null) {
                Debug.LogError("Required NAVMESH AGENT for : " + this.name);
            }
        }
    }

    private void SetupScene() {
        _scene = FindObjectOfType<SceneBehaviour>();
    }

    /// <summary>
    /// Loops for as long as the coroutine runs.
    /// </summary>
    protected IEnumerator UpdateByTime() {
        while (true) {
            UpdateObstacleAvoidance();
            yield return new WaitForSeconds(UPDATE_TIME);
        }
    }

    /// <summary>
    /// UpdateBehaviour runs before the hooks, so they see the assignment chosen this frame; turning
    /// off both flags still lets assignments advance.
    /// </summary>
    protected virtual void Update() {
        SearchTargets();

        UpdateBehaviour();

        if (_controlMovement) {
            UpdateMovement();
            UpdateControl();
        }

        if (_controlWeapon) {
            UpdateWeapons();
        }
    }

    protected virtual void UpdateBehaviour() {
        // The count includes completed entries that are not yet pruned, so a queue that just
        // finished leaves CurrentAssigment null for one frame before a new patrol is generated.
        if (_assigmentsList.Count <= 0) {
            GenerateAssigment();
        }

        ProcessCurrentAssigments();
    }

    /// <summary>
    /// Method call when assigment is completed.
    /// </summary>
    /// <param name="assigment">Completed assigment.</param>
    public virtual void OnAssigmentCompleted(AritifitialInteligenceAssigment assigment) {

    }

    private void ProcessCurrentAssigments() {
        // Rebuilds the list but keeps its order, so assignments run in the order they were queued.
        _assigmentsList = _assigmentsList.Where(item => item != null && !item.GetCompleted()).ToList();

        if(_assigmentsList.Count>0) {
            CurrentAssigment = _assigmentsList.First();
        } else {
            CurrentAssigment = null;
        }

        if (CurrentAssigment != null) {
            CurrentAssigment.UpdateAssigment();
        }
    }

    private void GenerateAssigment() {
        switch (_behaviour) {
            case AritifitialInteligenceBehaviour.PATROL_AND_ATTACK:
                // PATROL_AND_ATTACK queues one random patrol move; PATROL queues nothing, so such
                // a unit stays idle until it gets an order.
                Order_MoveToRandomRange();
                break;
            case AritifitialInteligenceBehaviour.PATROL:
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Matches by the target object, not by the entry, because each scan makes new entries; a null
    /// argument gives false.
    /// </summary>
    public bool HaveAssigmentsWithThisTarget(VehicelTargetibles target) {
        if (target == null) return false;

        foreach (AritifitialInteligenceAssigment assigment in _assigmentsList) {
            // Exact type comparison, so classes derived from the attack assignment are not
            // counted.
            if (assigment.GetType() != typeof(AritifitialInteligenceAssigmentAttackTarget)) {
                continue;
            }

            AritifitialInteligenceAssigmentAttackTarget assigmentTarget = (AritifitialInteligenceAssigmentAttackTarget)assigment;
            VehicelTargetibles targetibles = assigmentTarget.GetTarget();

            if (targetibles != null && targetibles.Target != null && targetibles.Target  == target.Target) {
                return true;
            }
        }

        return false;
    }

    protected virtual AritifitialInteligenceAssigment GetCurrentAssigment() {
        return CurrentAssigment;
    }

    private void OnChangeCurrentAssigment(AritifitialInteligenceAssigment newAssigment) {
        if (newAssigment == null) return;
        // Its time limit counts from when it is started, not from when it was queued.
        newAssigment.Initialize();
    }

    protected virtual void UpdateMovement() {
    }

    /// <summary>
    /// Picks a uniform point in a box centred on the world origin. Example: scene sizes (400, 100,
    /// 400) with scale 1 give x and z in [-200, 200] and y in [-50, 50], and GROUND units add
    /// SceneHeightError to y.
    /// </summary>
    protected virtual Vector3 GeneratePatrolPointAroundSceneSizes() {
        Vector3 sceneSizes = Vector3.zero;

        if (_scene != null) {
            sceneSizes = _scene.GetSceneSizes();
        }

        float _dist_x = UnityEngine.Random.Range(-sceneSizes.x/2, sceneSizes.x/2) * _movementPatrolSceneSizeScale;
        float _dist_y = UnityEngine.Random.Range(-sceneSizes.y/2, sceneSizes.y/2) * _movementPatrolSceneSizeScale;
        float _dist_z = UnityEngine.Random.Range(-sceneSizes.z/2, sceneSizes.z/2) * _movementPatrolSceneSizeScale;

        float sceneHeight = 0.0f;
        if (_type == AritifitialInteligenceType.GROUND && _scene != null) {
            sceneHeight = _scene.SceneHeightError;
        }

        Vector3 newPoint = new Vector3(_dist_x, _dist_y + sceneHeight, _dist_z);

        return newPoint;
    }

    /// <summary>
    /// AI must to avoid any obstacles for this object!
    /// If our ways is not a free this method will be set flag ForwardPathIsFree to false.
    /// </summary>
    protected void UpdateObstacleAvoidance() {
        switch (_obstacleAvoidance) {
            case AritifitialInteligenceObstacleAvoidanceType.SHOOTRAYS:
                UpdateShootraysObstacleAvoidance();
                break;

            default:
                break;
        }
    }

    private void UpdateShootraysObstacleAvoidance() {
        // Any collider hit within the default 300 units marks the path as blocked.
        _obstacleAvoidanceForwardPathIsFree = !AvoidanceCheckDirection(Vector3.forward);
    }

    /// <summary>
    /// Check direction for collision objects with distance.
    /// </summary>
    /// <returns>True - Object founded, False - nothing founded.</returns>
    /// <param name="direction">Direction to check collision.</param>
    /// <param name="distance">Distance. By Default is 300m.</param>
    protected bool AvoidanceCheckDirection(Vector3 direction, float distance = 300) {
        RaycastHit hit;
        // Converts the local direction to world space, so Vector3.forward follows this object's
        // facing.
        var fwd = transform.TransformDirection(direction);
        if (Physics.Raycast(transform.position, fwd, out hit, distance)) {
            if (hit.collider != null) {
                return true;
            }
        }

        return false;
    }

    protected bool ForwardPathIsFree() {
        return _obstacleAvoidanceForwardPathIsFree;
    }

    protected virtual void UpdateControl() {
    }

    public AritifitialInteligencePreset GetPreset() {
        return _preset;
    }

    /// <summary>
    /// Search for targets.
    /// </summary>
    private IEnumerator UpdateSearchTargets() {
        // The next step waits until the whole scan has finished.
        yield return StartCoroutine(SearchTargets());

        yield return new WaitForSeconds(SEARCH_TARGETS_TIME);

        // The hook runs before selection, so derived code can change the list before the nearest
        // target is chosen.
        OnTargetsSearchComplete();

        ProcessCurrentTarget();

        // Starts a fresh coroutine instead of looping; one cycle takes the scan time plus 3
        // seconds.
        StartCoroutine(UpdateSearchTargets());
    }

    /// <summary>
    /// Add target in ignore list.
    /// </summary>
    /// <param name="target">Target.</param>
    public void AddInIgroneTargetList(Targetable target) {
        _ignoreTargetable.Add(target);
    }

    /// <summary>
    /// Linear reference search over the ignore list.
    /// </summary>
    protected bool IsIgnoreTarget(Targetable target) {
        foreach (Targetable item in _ignoreTargetable) {
            if (item == target) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Update method for search targets!
    /// </summary>
    protected IEnumerator SearchTargets() {
        // Each scan starts from an empty list, so it holds only the targets of the latest pass.
        _targetiblesList.Clear();
        // Ignored targetables are skipped before OnTargetFounded; whether a found one is listed is
        // up to the override, through AddTarget.
        yield return StartCoroutine(GameMode.instance.PerformActionOnAllTargetable((target) => {
            if (IsIgnoreTarget(target)) return;

            OnTargetFounded(target);
        }));
    }

    /// <summary>
    /// Process current target.
    /// </summary>
    private void ProcessCurrentTarget() {
        // With an empty list the target drops to null, which fires OnChangeCurrentTarget if one
        // was set.
        if (_targetiblesList.Count > 0) {
            CurrentTarget = GetTargetByNear();
        } else {
            CurrentTarget = null;
        }
    }

    protected virtual void OnChangeCurrentTarget(VehicelTargetibles target) {
    }

    protected virtual void OnTargetFounded(Targetable target) {
    }

    protected virtual void OnTargetsSearchComplete() {
    }

    protected void AddTarget(VehicelTargetibles target) {
        _targetiblesList.Add(target);
    }

    protected List<VehicelTargetibles> GetTargetList() {
        return _targetiblesList;
    }

    protected virtual void UpdateWeapons() {
    }

    public void ClearAssigmentsList() {
        _assigmentsList.Clear();
    }

    /// <summary>
    /// Skips null entries and entries with a null Target, and returns null if none is valid. With
    /// &lt;=, the later of two equally near entries wins: at distances 10, 5, 5 the third entry is
    /// chosen.
    /// </summary>
    public VehicelTargetibles GetTargetByNear() {
        VehicelTargetibles target = null;
        float distance = float.MaxValue;
        foreach (VehicelTargetibles item in GetTargetList()) {
            if (item == null || item.Target == null)
                continue;

            float d = Vector3.Distance(item.Target.transform.position, (this.transform.position));
            if (d <= distance) {
                distance = d;
                target = item;
            }
        }
        
        return target;
    }

    /// <summary>
    /// force clears the queue, so the duplicate check cannot match and the new attack becomes
    /// current in this call; without force, an attack already queued on the same object makes this
    /// a no-op.
    /// </summary>
    public void Order_AttackTarget(VehicelTargetibles target, bool force = false) {
        if (force) {
            ClearAssigmentsList();
        }

        if(HaveAssigmentsWithThisTarget(target)) {
            return;
        }

        AritifitialInteligenceAssigmentAttackTarget assigment_target = new AritifitialInteligenceAssigmentAttackTarget();
        assigment_target._aritifitialInteligence = this;
        assigment_target.SetTarget(target);
        assigment_target.Initialize();

        _assigmentsList.Add(assigment_target);

        if (force) {
            ProcessCurrentAssigments();
        }
    }

    /// <summary>
    /// Unlike Order_AttackTarget, there is no duplicate check, so repeated calls queue repeated
    /// moves.
    /// </summary>
    public void Order_MoveToPoint(Vector3 point, bool force = false) {
        if (force) {
            ClearAssigmentsList();
        }

        AritifitialInteligenceAssigmentMove assigment_move = new AritifitialInteligenceAssigmentMove();
        assigment_move._aritifitialInteligence = this;
        assigment_move.SetDestiny(point);
        assigment_move.Initialize();
        
        _assigmentsList.Add(assigment_move);

        if (force) {
            ProcessCurrentAssigments();
        }
    }

    /// <summary>
    /// The destination is drawn once, when the order is queued.
    /// </summary>
    public void Order_MoveToRandomRange(bool force = false) {
        if (force) {
            ClearAssigmentsList();
        }

        AritifitialInteligenceAssigmentMove assigment_move = new AritifitialInteligenceAssigmentMove();
        assigment_move._aritifitialInteligence = this;
        assigment_move.SetDestiny(GeneratePatrolPointAroundSceneSizes());
        assigment_move.Initialize();

        _assigmentsList.Add(assigment_move);

        if (force) {
            ProcessCurrentAssigments();
        }
    }

    /// <summary>
    /// Only asks the global player's vehicle to highlight this object, and needs both
    /// GameMode.instance and its GlobalPlayer.
    /// </summary>
    protected void Damage() {
        if (_isDead) {
            return;
        }

        if(GameMode.instance != null && GameMode.instance.GlobalPlayer != null) {
            GameMode.instance.GlobalPlayer.Vehicle.HitHighlight(this.gameObject);
        }
    }

    protected void Death() {
        if (_isDead) {
            return;
        }

        // Set first, so any repeated call returns at the guard above.
        _isDead = true;

        if (NavMesh != null) {
            NavMesh.enabled = false;
        }

        if(_deathEffect != null) {
            Instantiate(_deathEffect.gameObject, this.transform.position, this.transform.rotation);
        }

        // Removes only the Targetable component; the GameObject stays.
        Targetable target = GetComponent<Targetable>();
        if(target != null) {
            Destroy(target);
        }

        if(_rewardFromKill != null) {
            _rewardFromKill.AddReward();
        }

        OnDeath();
    }

    protected virtual void OnDeath() {
    }

    protected virtual void DestroyObject() {
        // The int delay is converted to float seconds.
        Destroy(this.gameObject, _destroyObjectAfterDeathDelay);
    }
}
