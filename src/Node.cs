/*
 * Marks a point in the scene where players walk to and line up. Start checks, per node type, that
 * the parent object carries the matching gameplay component, and it caches the Tree or Wastes
 * reference. Each player in queuePlayers gets a target position spaced along x from the node, on
 * the side set by queueOnLeft. SortQueue keeps that list ordered by distance to the node while
 * more than one player waits, so list indices, and therefore positions, follow who is closest.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Node : MonoBehaviour
{
    /// <summary>
    /// Awake only reads this to pick the sign of queueSpace, so changing it later has no effect on
    /// spacing.
    /// </summary>
    [Header("true on left, false on right")] [SerializeField] bool queueOnLeft = true;

    float queueSpace;

    public enum Type { Capsule, CapsuleQueue, LearnTerminal, Tree, WoodDump, Wastes, WastesDump, LabTerminal, FoodDump, FoodRecive, PowerplantTerminal, PowerplantEnter, Ship, CapsuleExit }
    public Type nodeType;
    public Node nextNode;
    public bool sortRunning;

    Vector3 m_NodePos;
    public Vector3 NodePos
    {
        get
        {
            // The position is cached on first read, and a zero cache counts as unset, so a node
            // sitting exactly at the origin re-reads its transform every time; Capsule nodes
            // always re-read. z is always forced to 0.
            if (m_NodePos == Vector3.zero || nodeType == Type.Capsule)
            {
                m_NodePos = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, 0);
            }
            return m_NodePos;
        }
        private set { m_NodePos = value; }
    }


    // FOR SCRIPTS/COMPONENTS THAT ARE PUT ON GAMEPLAY OBJECT
    public Tree tree;
    public Wastes wastes;
    // for the Capsule Object (or queue behind)
    public Capsule capsule;

    public List<Player> queuePlayers = new List<Player>();

    [Tooltip("How far from node.pos.x player must be to change player.pos.y")] public float nodeReach = 1.5f;


    private void Awake()
    {
        // For example, a PlayerQueueSpace of 1 gives -1 here, so queue index 2 stands at node x -
        // 2, left of the node.
        if (queueOnLeft) queueSpace = GamePlayerSettings.PlayerQueueSpace * -1;
        else queueSpace = GamePlayerSettings.PlayerQueueSpace;
    }


    void Start()
    {
        switch (nodeType)
        {
            case Type.Tree:
                // A missing component is only logged, and the field keeps whatever value it
                // already had.
                if (transform.parent.gameObject.GetComponent<Tree>() == null) Debug.Log("missing parent script for node "
                   + nodeType + ", parent name " + transform.parent.gameObject.name);
                else tree = transform.parent.gameObject.GetComponent<Tree>();
                break;
            case Type.Wastes:
                if (transform.parent.gameObject.GetComponent<Wastes>() == null)
                    Debug.Log("missing parent script for node " + nodeType + ", parent name " + transform.parent.gameObject.name);
                else wastes = transform.parent.gameObject.GetComponent<Wastes>();

                break;
            case Type.WoodDump:
                if (transform.parent.gameObject.GetComponent<WoodResourcesContainer>() == null)
                    Debug.Log("missing parent script for node " + nodeType + ", parent name " + transform.parent.gameObject.name);
                break;
            case Type.LearnTerminal:
                if (transform.parent.gameObject.GetComponent<LearnTerminal>() == null)
                    Debug.Log("missing parent script for node " + nodeType + ", parent name " + transform.parent.gameObject.name);
                break;
            case Type.FoodDump:
                if (transform.parent.gameObject.GetComponent<FoodResourcesContainer>() == null)
                    Debug.Log("missing parent script for node " + nodeType + ", parent name " + transform.parent.gameObject.name);
                break;
            case Type.FoodRecive:
                if (transform.parent.gameObject.GetComponent<FoodResourcesContainer>() == null)
                    Debug.Log("missing parent script for node " + nodeType + ", parent name " + transform.parent.gameObject.name);
                break;
            case Type.LabTerminal:
                if (transform.parent.gameObject.GetComponent<LabTerminal>() == null)
                    Debug.Log("missing parent script for node " + nodeType + ", parent name " + transform.parent.gameObject.name);
                break;
            case Type.WastesDump:
                if (transform.parent.gameObject.GetComponent<ElectroResourcesContainer>() == null)
                    Debug.Log("missing parent script for node " + nodeType + ", parent name " + transform.parent.gameObject.name);
                break;
            case Type.PowerplantTerminal:
                if (transform.parent.gameObject.GetComponent<Powerplant>() == null)
                    Debug.Log("missing parent script for node " + nodeType + ", parent name " + transform.parent.gameObject.name);
                break;
        }
    }


    public void SortQueue()
    {
        // The flag stops a second coroutine from starting while one is looping; the routine clears
        // it when it ends. The coroutine is started by its string name, so renaming the method
        // breaks this call.
        if (!sortRunning)
        {
            sortRunning = true;
            StartCoroutine("SortQueueRoutine");
        }
    }
    public void SortQueueOnce()
    {
        // OrderBy is a stable sort, so players at equal distances keep their current order; lists
        // of zero or one players are left untouched.
        if (queuePlayers.Count > 1) queuePlayers = queuePlayers.OrderBy(x => Vector3.Distance(gameObject.transform.position, x.gameObject.transform.position)).ToList();
    }

    IEnumerator SortQueueRoutine()
    {
        // The loop stops once at most one player remains. Each pass waits before sorting, so even
        // the first reorder is delayed; with FastForwardSpeed 2 the wait is 0.25 s.
        while (queuePlayers.Count > 1)
        {
            // orders in order by distance to the node, closest is first index, farthest last index 
            yield return new WaitForSeconds(0.5f / GameManager.FastForwardSpeed);
            queuePlayers = queuePlayers.OrderBy(x => Vector3.Distance(gameObject.transform.position, x.gameObject.transform.position)).ToList();
        }
        sortRunning = false;
    }

    public Vector3 GetMyQueuePosition(Player player)
    {
        if (queuePlayers.Contains(player))
        {
            int queueIndex = GetMyQueueIndex(player);
            // Index 0 stands on the node itself; index 3 with queueSpace -1 stands at NodePos.x -
            // 3.
            return new Vector3(NodePos.x + queueIndex * queueSpace, NodePos.y, NodePos.z);
        }
        else return new Vector3(NodePos.x, NodePos.y, NodePos.z);
    }

    public int GetMyQueueIndex(Player player)
    {
        // Returns -1 for a player who is not in the queue.
        return queuePlayers.IndexOf(player);
    }

}
