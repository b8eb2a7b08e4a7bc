/*
 * Fills scenery around this object as it moves, on a grid of square cells gridSize * 2 wide, keyed
 * by "x,z" strings. On a timer, FixedUpdate checks the cell under the object and its eight
 * neighbours; any cell missing from map gets a 10 by 10 lattice of tiles, each of which may
 * receive a jittered, randomly turned copy of a child of the World Objects object. The cell is
 * then added to map, so it is filled only once.
 */
using UnityEngine;


using System.Collections.Generic;

using UnityEngine.Events;

public class WorldGeneration : MonoBehaviour
{

    public float restrictNearbySpawningEnemiesDst;

    [SerializeField] private int gridSize = 80;

    [SerializeField] private float timeBetweenGenCheck = 1.5f;

    private float lastGenCheck;

    [Range(0f, 1f)]
    [SerializeField] private float chanceOfSpawn = 0.7f;

    [SerializeField] private float gridHeight = 0;

    [SerializeField] private List<GameObject> worldObj;

    //<Point x '0,1'>
    [SerializeField] private HashSet<string> map;

    // Start is called before the first frame update
    void Start()
    {
        worldObj = new List<GameObject>();
        map = new HashSet<string>();

        for(int i = 0; i < GameObject.Find("World Objects").transform.childCount; i++)
        {
            worldObj.Add(GameObject.Find("World Objects").transform.GetChild(i).gameObject);
            worldObj[i].layer = 9;
        }
    }

    void FixedUpdate()
    {
        if (Time.time > lastGenCheck)
        {
            fillEmptyGridSpaces();
            // lastGenCheck advances in fixed steps from 0 instead of from Time.time, keeping
            // checks on a regular schedule of timeBetweenGenCheck seconds.
            lastGenCheck += timeBetweenGenCheck;
        }
    }

    private void fillEmptyGridSpaces() {
        string gridPoint = vector3ToMap(gameObject.transform.position);

        //ensure 9 focused grid is generated
        if (!map.Contains(gridPoint)){
            placeWorldObjectsAtMapPoint(gridPoint);
        }

        //NORTH
        string p_n = addPoints(gridPoint, "0,1");

        //NORTHEAST
        string p_ne = addPoints(gridPoint, "1,1");

        //EAST
        string p_e = addPoints(gridPoint, "1,0");

        //SOUTHEAST
        string p_se = addPoints(gridPoint, "1,-1");

        //SOUTH
        string p_s = addPoints(gridPoint, "0,-1");

        //SOUTHWEST
        string p_sw = addPoints(gridPoint, "-1,-1");

        //WEST
        string p_w = addPoints(gridPoint, "-1,0");

        //NORTHWEST
        string p_nw = addPoints(gridPoint, "-1,1");

        List<string> outerPoints = new List<string>();
        outerPoints.Add(p_n);
        outerPoints.Add(p_ne);
        outerPoints.Add(p_e);
        outerPoints.Add(p_se);
        outerPoints.Add(p_s);
        outerPoints.Add(p_sw);
        outerPoints.Add(p_w);
        outerPoints.Add(p_nw);

        foreach (string outerPoint in outerPoints){
            if (!map.Contains(outerPoint)){
                placeWorldObjectsAtMapPoint(outerPoint);
            }
        }
    }

    private void placeWorldObjectsAtMapPoint(string point){
        List<Vector3> tiles = getTileLocations(mapToVector3(point));

        generateAtTiles(tiles);

        map.Add(point);
    }

    private string vector3ToMap(Vector3 point){
        // The int cast truncates toward zero; with gridSize 80, a position x of 200 gives 200 /
        // 160 = 1.25, which becomes cell 1.
        int gridX = (int)(point.x / (gridSize * 2));
        int gridZ = (int)(point.z / (gridSize * 2));
        return gridX + "," + gridZ;
    }

    private Vector3 mapToVector3(string point){
        // With gridSize 80, the key "2,-1" becomes (320, gridHeight, -160).
        float x = int.Parse(point.Split(',')[0]) * gridSize * 2;
        float z = int.Parse(point.Split(',')[1]) * gridSize * 2;

        return new Vector3(x, gridHeight, z);
    }

    private string addPoints(string pointA, string pointB){
        // Both keys pass through world space and back, so "2,-1" plus "0,1" gives (320, 0, 0) and
        // then "2,0".
        return vector3ToMap(mapToVector3(pointA) + mapToVector3(pointB));
    }

    private void generateAtTiles(List<Vector3> tiles){
        bool spawn = true;

        foreach (Vector3 tile in tiles){
            // Each tile is tried independently, so with chanceOfSpawn 0.7 about 70 of the 100
            // tiles get an object.
            spawn = Random.Range(0.0f, 1.0f) < chanceOfSpawn;
            if (spawn){
                spawnAtTile(tile);
            }
        }
    }

    private void spawnAtTile(Vector3 point){

        point = applyRandomMovement(point);
        GameObject spawn = randomWorldObj();

        // Templates carrying EnemyWanderAI are placed only farther than
        // restrictNearbySpawningEnemiesDst from this object; other templates are placed
        // unconditionally.
        if(!spawn.GetComponent<EnemyWanderAI>()
            || (spawn.GetComponent<EnemyWanderAI>()
            && Vector3.Distance(point, transform.position)
            > restrictNearbySpawningEnemiesDst)) {
            GameObject thisWorldObj = Instantiate(spawn, point, spawn.transform.rotation);
            thisWorldObj.transform.Rotate(0.0f, Random.Range(0.0f, 360.0f), 0.0f);
            thisWorldObj.SetActive(true);
        }
    }

    private Vector3 applyRandomMovement(Vector3 point){
        point += new Vector3(Random.Range(-5.0f, 5.0f), 0, Random.Range(-5.0f, 5.0f));
        return point;
    }

    private GameObject randomWorldObj(){
        if(worldObj.Count > 0) {
            // The int overload of Random.Range excludes its maximum, so any index from 0 to Count
            // - 1 can be picked.
            return worldObj[Random.Range(0, worldObj.Count)];
        }

        return new GameObject();
    }

    private List<Vector3> getTileLocations(Vector3 location) {
        List<Vector3> retList = new List<Vector3>();

        // With gridSize 80, the first tile sits at -72 in x and +72 in z from the given point, and
        // tiles step 16 units, so rows run from -72 to +72 in x.
        float x = location.x - gridSize * 9f/10;
        float z = location.z + gridSize * 9f/10;
        float y = gridHeight;

        //create an even grid from starting point
        for (int j = 0; j < 10; j++) {
            for (int i = 0; i < 10; i++) {
                retList.Add(new Vector3(x, y, z));
                x += (gridSize * 2) * 1f/10;
            }
            // Ten steps add exactly gridSize * 2 to x, so this returns x to the start of the row
            // before the next row moves one step down in z.
            x -= (gridSize * 2);
            z -= (gridSize * 2) * 1f/10;
        }

        return retList;
    }

}
