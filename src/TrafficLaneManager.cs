/*
 * Spawned vehicles appear at a random point of the active map's lanes with a random prefab, and
 * Update then shows each only while it is within ShowDistance of at least one monitored transform.
 * SetActiveMap chooses which MapLanes entry later spawns use; DespawnAllTraffic destroys every
 * spawned vehicle and empties the list that TotalAIVehicles counts.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton for the traffic: spawns vehicles on the active map's lanes and shows each only near
/// a monitored transform.
/// </summary>
public class TrafficLaneManager : MonoBehaviour
{
    public static TrafficLaneManager Instance;
    public List<GameObject> TrafficPrefabs = new List<GameObject>();
    /// <summary>
    /// One object a map, whose children are the points of its lanes.
    /// </summary>
    public List<Transform> MapLanes = new List<Transform>();
    public float ShowDistance = 300f;
    private int ActiveMapID;
    private readonly List<GameObject> SpawnedTraffic = new List<GameObject>();
    private readonly List<Transform> MonitoredTransforms = new List<Transform>();

    public int TotalAIVehicles
    {
        get { return SpawnedTraffic.Count; }
    }

    private void Awake()
    {
        Instance = Instance == null ? this : Instance;
    }

    public void SetActiveMap(int MapID)
    {
        ActiveMapID = MapID;
    }

    public void SpawnRandomTrafficVehicle()
    {
        Transform Lanes = MapLanes[ActiveMapID];
        // Random.Range with ints excludes its maximum, so with six lane points any child index
        // from 0 to 5 can be picked.
        Transform Point = Lanes.GetChild(Random.Range(0, Lanes.childCount));
        GameObject Prefab = TrafficPrefabs[Random.Range(0, TrafficPrefabs.Count)];
        SpawnedTraffic.Add(Instantiate(Prefab, Point.position, Point.rotation));
    }

    public void DespawnAllTraffic()
    {
        for (int i = 0; i < SpawnedTraffic.Count; i++)
        {
            Destroy(SpawnedTraffic[i]);
        }
        SpawnedTraffic.Clear();
    }

    public void AddMonitoredTransform(Transform Monitored)
    {
        MonitoredTransforms.Add(Monitored);
    }

    public void ClearMonitoredTransforms()
    {
        MonitoredTransforms.Clear();
    }

    private void Update()
    {
        for (int i = 0; i < SpawnedTraffic.Count; i++)
        {
            Vector3 Position = SpawnedTraffic[i].transform.position;
            // With no monitored transform Exists is false, so every spawned vehicle is hidden; at
            // the default 300, one 301 units from every monitored transform is hidden.
            SpawnedTraffic[i].SetActive(MonitoredTransforms.Exists(m => Vector3.Distance(m.position, Position) <= ShowDistance));
        }
    }
}
