/*
 * Scene registry of navigation Nodes and their player queues, used to send workers to targets.
 * JoinNode first removes the player from every queue through LeaveNodes, then picks a node by
 * type. It joins every node of a service type, or the nearest powerplant terminal, the nearest
 * tree or wastes node with resources left, or a free capsule, falling back to CapsuleQueue. It
 * then reroutes through the nearest powerplant entrance when the player must cross the boundary
 * that IsInPowerplant tests. Node lists are filled on first use and cached, while CapsuleNodes is
 * rebuilt on each access.
 */
using UnityEngine;
using System.Collections.Generic;

public class Waypoints : MonoBehaviour
{
    private static Waypoints s_Instance;

    [SerializeField]
    private List<SubGroup> nodeGroup = new List<SubGroup>();

    private Node[] m_Nodes;

    /// <summary>
    /// Filled by TreeNodes, one node per GameManager.Trees entry in the same order, and refilled
    /// only while null or empty.
    /// </summary>
    public Node[] m_TreeNodes;

    public Node[] m_WastesNodes;

    private List<Node> m_PowerplantEnterNodes;

    /// <summary>
    /// Their x values bound the powerplant, and the lower of their y values is its floor, in
    /// IsInPowerplant.
    /// </summary>
    public Node leftEnter;
    public Node rightEnter;

    /// <summary>
    /// Shared waiting node used when no free capsule is taken.
    /// </summary>
    public Node CapsuleQueue;

    private List<Node> m_PowerplantTerminalNodes;



    public static Waypoints Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = FindObjectOfType<Waypoints>();
            }

            return s_Instance;
        }
    }

    public Node[] Nodes
    {
        get
        {
            if (m_Nodes == null)
            {
                // Found once; Nodes created later are not listed.
                m_Nodes = FindObjectsOfType<Node>();
            }

            return m_Nodes;
        }
    }

    public Node[] TreeNodes
    {
        get
        {
            if (m_TreeNodes == null || m_TreeNodes.Length == 0)
            {
                m_TreeNodes = new Node[GameManager.Trees.Length];
                for (int i = 0; i < m_TreeNodes.Length; i++)
                {
                    m_TreeNodes[i] = GameManager.Trees[i].gameObject.GetComponentInChildren<Node>();
                }
            }

            return m_TreeNodes;
        }
    }

    public Node[] WastesNodes
    {
        get
        {
            if (m_WastesNodes == null || m_WastesNodes.Length == 0)
            {
                m_WastesNodes = new Node[GameManager.Wastes.Length];
                for (int i = 0; i < m_WastesNodes.Length; i++)
                {
                    m_WastesNodes[i] = GameManager.Wastes[i].gameObject.GetComponentInChildren<Node>();
                }
            }

            return m_WastesNodes;
        }
    }

    public List<Node> CapsuleNodes
    {
        get
        {
            // Returns a new, possibly empty list, never null. It holds the CapsuleNode of each
            // working capsule whose child Node has an empty queue.
            List<Node> freeCapsule = new List<Node>();

            if (GameManager.WorkingCapsules.Count > 0)
            {
                for (int i = 0; i < GameManager.WorkingCapsules.Count; i++)
                {
                    if (GameManager.WorkingCapsules[i].gameObject.GetComponentInChildren<Node>().queuePlayers.Count == 0)
                    {
                        freeCapsule.Add(GameManager.WorkingCapsules[i].CapsuleNode);
                    }
                }
            }

            return freeCapsule;
        }
    }

    public Node[] PowerplantEnterNodes
    {
        get
        {
            if (m_PowerplantEnterNodes == null)
            {
                m_PowerplantEnterNodes = new List<Node>();
                for (int i = 0; i < Nodes.Length; i++)
                {
                    if (Nodes[i].nodeType == Node.Type.PowerplantEnter)
                    {
                        m_PowerplantEnterNodes.Add(Nodes[i]);
                    }
                }
            }
            // ToArray returns a new array on each access; the cached list itself is not exposed.
            return m_PowerplantEnterNodes.ToArray();
        }
    }

    public Node[] PowerplantTerminalNodes
    {
        get
        {
            if (m_PowerplantTerminalNodes == null)
            {
                m_PowerplantTerminalNodes = new List<Node>();
                for (int i = 0; i < Nodes.Length; i++)
                {
                    if (Nodes[i].nodeType == Node.Type.PowerplantTerminal)
                    {
                        m_PowerplantTerminalNodes.Add(Nodes[i]);
                    }
                }
            }

            return m_PowerplantTerminalNodes.ToArray();
        }
    }

    public void LeaveNodes(Player player)
    {
        // Queues are reached only through Nodes, so this covers every node found at first access.
        for (int i = 0; i < Nodes.Length; i++) // chek if player is staing in some queue
        {
            if (Nodes[i].queuePlayers.Contains(player))
            {
                Nodes[i].queuePlayers.Remove(player);
            }

        }
    }

    /// <summary>
    /// True when any single subgroup contains both nodes; false when none does or nodeGroup is
    /// empty.
    /// </summary>
    public bool IsSameGroup(Node previous, Node target)
    {
        for (int i = 0; i < nodeGroup.Count; i++)
        {
            for (int j = 0; j < nodeGroup[i].subGroup.Count; j++)
            {
                if (nodeGroup[i].subGroup.Contains(previous) && nodeGroup[i].subGroup.Contains(target))
                {
                    return true;
                }
            }
        }

        return false;
    }

    public bool IsInPowerplant(Player player)
    {
        // Example with leftEnter (-5, 2) and rightEnter (5, 3): (0, 2.5) is inside, while (0, 1)
        // and (6, 4) are outside. The bounds are inclusive.
        if (player.transform.position.x >= leftEnter.NodePos.x)
        {
            if (player.transform.position.x <= rightEnter.NodePos.x)
            {
                if (player.transform.position.y >= Mathf.Min(leftEnter.NodePos.y, rightEnter.NodePos.y))
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Leaves all queues first, then joins the queue for the given type. The returned node is the
    /// first stop: the nearest powerplant entrance when the worker must cross the powerplant
    /// boundary, with the real target held in the worker's nextNode.
    /// </summary>
    public Node JoinNode(Node.Type type, Player player)
    {
        LeaveNodes(player);

        float closestDistance;
        Node closetsNode = null;

        switch (type)
        {
            case Node.Type.LearnTerminal:
            case Node.Type.WoodDump:
            case Node.Type.WastesDump:
            case Node.Type.LabTerminal:
            case Node.Type.FoodDump:
            case Node.Type.FoodRecive:
            case Node.Type.Ship:
            case Node.Type.CapsuleExit:
                {
                    // Joins the queue of every node of this type; the one returned is the last
                    // match in Nodes order, or null when none match.
                    for (int i = 0; i < Nodes.Length; i++)
                    {
                        if (Nodes[i].nodeType == type && !Nodes[i].queuePlayers.Contains(player))
                        {
                            Nodes[i].queuePlayers.Add(player);

                            Nodes[i].SortQueue();

                            closetsNode = Nodes[i];
                        }
                    }
                    break;
                }
            case Node.Type.PowerplantTerminal:
                {
                    closetsNode = null;
                    closestDistance = float.PositiveInfinity;
                    // Needs at least one terminal node, since the chosen node's queue is used
                    // after the loop.
                    for (int i = 0; i < PowerplantTerminalNodes.Length; i++)
                    {
                        float distance = Vector3.Distance(PowerplantTerminalNodes[i].NodePos, player.transform.position);
                        Debug.Log(PowerplantTerminalNodes[i].gameObject.name + " distance to player " + Vector3.Distance(PowerplantTerminalNodes[i].NodePos, player.transform.position));

                        if (distance < closestDistance)
                        {
                            closetsNode = PowerplantTerminalNodes[i];
                            closestDistance = distance;
                        }
                    }
                    if (!closetsNode.queuePlayers.Contains(player))
                    {
                        closetsNode.queuePlayers.Add(player);

                        closetsNode.SortQueue();
                    }
                    break;
                }
            case Node.Type.Tree:
                {
                    closetsNode = null;
                    closestDistance = float.PositiveInfinity;
                    for (int i = 0; i < TreeNodes.Length; i++)
                    {
                        // Only trees with ResourcesCount above 0 are eligible, and at least one
                        // must be, as the result is used unguarded below.
                        if (TreeNodes[i].transform.parent.gameObject.GetComponent<Tree>().ResourcesCount > 0)
                        {
                            float distance = Vector3.Distance(TreeNodes[i].NodePos, player.transform.position);
                            Debug.Log(TreeNodes[i].transform.parent.gameObject.name + " distance to player " + Vector3.Distance(TreeNodes[i].NodePos, player.transform.position));

                            if (distance < closestDistance)
                            {
                                closetsNode = TreeNodes[i];
                                closestDistance = distance;
                            }
                        }
                    }

                    if (!closetsNode.queuePlayers.Contains(player))
                    {
                        closetsNode.queuePlayers.Add(player);

                        closetsNode.SortQueue();
                    }
                    break;
                }
            case Node.Type.Wastes:
                {
                    closetsNode = null;
                    closestDistance = float.PositiveInfinity;
                    for (int i = 0; i < WastesNodes.Length; i++)
                    {
                        // The same rule as for trees, read from the parent's Wastes component.
                        if (WastesNodes[i].transform.parent.gameObject.GetComponent<Wastes>().ResourcesCount > 0)
                        {
                            float distance = Vector3.Distance(WastesNodes[i].NodePos, player.transform.position);
                            Debug.Log(WastesNodes[i].transform.parent.gameObject.name + " distance to player " + Vector3.Distance(WastesNodes[i].NodePos, player.transform.position));

                            if (distance < closestDistance)
                            {
                                closetsNode = WastesNodes[i];
                                closestDistance = distance;
                            }
                        }
                    }

                    if (!closetsNode.queuePlayers.Contains(player))
                    {
                        closetsNode.queuePlayers.Add(player);

                        closetsNode.SortQueue();
                    }
                    break;
                }
            case Node.Type.Capsule:
                {
                    closestDistance = float.PositiveInfinity;
                    // CapsuleQueue is the default; any free capsule nearer than infinity replaces
                    // it, so the nearest free one wins.
                    closetsNode = CapsuleQueue;

                    Debug.Log("waypoint manager found " + CapsuleNodes.Count + " free capsules");

                    if (CapsuleNodes != null && CapsuleNodes.Count > 0)
                    {
                        for (int i = 0; i < CapsuleNodes.Count; i++)
                        {
                            float distance = Vector3.Distance(CapsuleNodes[i].NodePos, player.transform.position);
                            if (distance < closestDistance)
                            {
                                closetsNode = CapsuleNodes[i];
                                Debug.Log("waypoint manager closest capsule nr " + CapsuleNodes[i].capsule.capsuleIndex);
                                closestDistance = distance;
                            }

                        }
                    }

                    if (!closetsNode.queuePlayers.Contains(player))
                    {
                        // A capsule node that already has a queue is swapped for CapsuleQueue, so
                        // only an empty capsule is joined directly.
                        if (closetsNode.nodeType != Node.Type.CapsuleQueue && closetsNode.queuePlayers.Count > 0)
                        {
                            closetsNode = CapsuleQueue;
                            Debug.Log("waypoint manager add to queue");
                        }


                        closetsNode.queuePlayers.Add(player);
                        closetsNode.SortQueueOnce();

                    }
                    break;
                }
        }

        // Example: a player inside the powerplant sent to a Tree gets the nearest entrance, with
        // the tree node in nextNode. A player outside sent to a terminal gets the same treatment
        // in the other direction.
        if (type != Node.Type.PowerplantTerminal)
        {
            if (IsInPowerplant(player))
            {
                Node targetNode = closetsNode;
                closetsNode = GetPowerplantEnterNode(player);
                // The entrance node is shared, so the real target is kept by the worker.
                player.nextNode = targetNode;
            }
            else
            {
                // Clears any chain left over from an earlier route through an entrance.
                player.nextNode = null;
            }
        }
        else
        {
            if (IsInPowerplant(player))
            {
                player.nextNode = null;
            }
            else
            {
                Node targetNode = closetsNode;
                closetsNode = GetPowerplantEnterNode(player);
                player.nextNode = targetNode;
            }
        }

        return closetsNode;
    }

    /// <summary>
    /// Nearest entrance by straight-line distance; null when no PowerplantEnter nodes exist.
    /// </summary>
    private Node GetPowerplantEnterNode(Player player)
    {
        Node closetsNode = null;
        float closestDistance = float.PositiveInfinity;

        for (int i = 0; i < PowerplantEnterNodes.Length; i++)
        {
            float distance = Vector3.Distance(PowerplantEnterNodes[i].NodePos, player.transform.position);
            Debug.Log(PowerplantEnterNodes[i].gameObject.name + " distance to player " + Vector3.Distance(PowerplantEnterNodes[i].NodePos, player.transform.position));

            if (distance < closestDistance)
            {
                closetsNode = PowerplantEnterNodes[i];
                closestDistance = distance;
            }
        }
        return closetsNode;
    }

    /// <summary>
    /// Serializable so each group's node list can be edited in the inspector.
    /// </summary>
    [System.Serializable]
    public class SubGroup
    {
        public List<Node> subGroup;
    }
}
