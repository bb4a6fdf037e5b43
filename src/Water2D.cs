/*
 * Simulates a 2D water surface as a row of spring nodes drawn by one mesh. In the editor, setting
 * update rebuilds the nodes, mesh, UVs and one child trigger per segment, and rotation and scale
 * are forced to identity and one. In play mode, Awake reuses the saved shared mesh and child
 * triggers. Each physics step then moves the nodes, copies their heights into the trigger
 * positions and rewrites only the mesh vertices, with occasional random small splashes. The main
 * trigger collider raises rigidbody drag for objects carrying a buoyancy node while they are
 * inside.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(BoxCollider2D))]
public class Water2D : MonoBehaviour {

    [Serializable]
    public class Node {
        /// <summary>
        /// Local position relative to the water object; x stays fixed after CalculateNodes and only
        /// y moves, with 0 as the rest height.
        /// </summary>
        public Vector3 position = Vector3.zero;
        public float velocity;
        public float acceleration;
    }

    [Serializable]
    public class WaterSettings {
    	public float waterLineOffset;
        public float width = 5.0f;
        public float height = 2.0f;
        /// <summary>
        /// Node count is numberOfSegments + 1; 10 segments over a width of 5 give 11 nodes 0.5
        /// apart.
        /// </summary>
        public int numberOfSegments = 10;
    }

    [Serializable]
    public class WaterProperties {
        /// <summary>
        /// springconstant pulls each node back toward y = 0, damping scales the velocity term of
        /// the same force, and spread is the share of a height difference passed to each neighbour
        /// per pass.
        /// </summary>
        public float springconstant = 0.005f;
        public float damping = 0.025f;
        public float spread = 0.005f;
    }

    [Serializable]
    public class TextureSettings {
        public float repeatU = 1.0f;
        public float repeatV = 1.0f;
    }

    private MeshRenderer meshRenderer;
    private MeshFilter meshFilter;
    private Mesh mesh;

    /// <summary>
    /// Public and serialized so the nodes built in the editor carry into play mode, where
    /// InitPlayMode does not rebuild them.
    /// </summary>
    [HideInInspector]
    public Node[] allNodes;
    private BoxCollider2D boxCollider2D;
    /// <summary>
    /// Fixed bottom row, cached at startup so each physics step only rebuilds the top row.
    /// </summary>
    private Vector3[] bottomVertices;

    private Water2DTrigger[] surfaceTriggers;

    public WaterSettings waterSettings;
    public WaterProperties waterProperties;
    public TextureSettings textureSettings;

    public bool update;

    void Awake() {
        InitPlayMode();
    }

    void Update() {
        // Do stuff only in editor mode
        if (!Application.isPlaying) {
            // Update water in editor
            if (update) {
                update = false;
                CalculateMeshEditor();
                SetupSurfaceTriggers();
            }
            CheckRotationAndScale();
        }
    }

    void FixedUpdate() {
        CalculateNodeBuoyancy();
        CalculateMeshGame();

        // A float in 0..10 exceeds 9.5 about one step in twenty, giving a small upward nudge of
        // 0.01 at a random trigger index.
        if (UnityEngine.Random.Range(0.0f, 10.0f) > 9.5f)
            makeSplash(UnityEngine.Random.Range(0, surfaceTriggers.Length), 0.01f);
    }

    void CheckRotationAndScale() {
        // Workaround: At the moment I'm unable to translate local to world space,
        // so I need to force no rotation and scaling in editor.
        if (transform.rotation != Quaternion.identity)
            transform.rotation = Quaternion.identity;
        if (transform.localScale != Vector3.one)
            transform.localScale = Vector3.one;
    }

    void CheckComponents() {
        // Check neccessary components
        meshRenderer = GetComponent<MeshRenderer>();
        if (meshRenderer == null)
            meshRenderer = gameObject.AddComponent<MeshRenderer>();

        meshFilter = GetComponent<MeshFilter>();
        if (meshFilter == null)
            meshFilter = gameObject.AddComponent<MeshFilter>();

        boxCollider2D = GetComponent<BoxCollider2D>();
        if (boxCollider2D == null)
            boxCollider2D = gameObject.AddComponent<BoxCollider2D>();

        // The water extends right and down from the object's origin, so the box center sits at
        // half the width and minus half the height; width 5 and height 2 give offset (2.5, -1) and
        // size (5, 2).
        boxCollider2D.offset = new Vector2(waterSettings.width / 2.0f, -waterSettings.height / 2.0f);
        boxCollider2D.size   = new Vector2(waterSettings.width, waterSettings.height);
        boxCollider2D.isTrigger = true;
    }

    // Do initializing stuff
    void InitPlayMode() {
        meshFilter = GetComponent<MeshFilter> ();
        // Uses the shared mesh saved with the object, so play mode depends on a mesh built earlier
        // in the editor.
        mesh = meshFilter.sharedMesh;

        // Cache as arrays
        bottomVertices = GetBottomVertices();

        // Get water triggers
        surfaceTriggers = gameObject.GetComponentsInChildren<Water2DTrigger>();
    }

    void CalculateMeshGame() {
        // Top vertices come first and bottom ones second, matching the index layout the editor
        // triangles were built for.
        Vector3[] finalMesh = CombineVector3Arrays(GetNodeVertices(), bottomVertices);
        mesh.vertices = finalMesh;
    }

    void CalculateMeshEditor() {
        // Assign necessary components
        CheckComponents();

        // Recreate water nodes
        CalculateNodes();

        // Erase old mesh and create new one
        meshFilter.sharedMesh = new Mesh();
        mesh = meshFilter.sharedMesh;
        if (mesh == null) {
            meshFilter.mesh = new Mesh();
            mesh = meshFilter.sharedMesh;
        }

        // Combine meshes
        Vector3[] finalMesh = CombineVector3Arrays(GetNodeVertices(), GetBottomVertices());

        mesh.vertices = finalMesh;

        // Set mesh triangles
        int[] tris = new int[finalMesh.Length * 3];
        int ti = 0;
        int halfMeshLength = finalMesh.Length / 2;
        // Each segment i becomes a quad of top vertices i and i + 1 and the bottom vertices below
        // them at halfMeshLength + i and halfMeshLength + i + 1, split into two triangles; with 11
        // nodes, segment 0 uses 0, 1, 11 and 1, 12, 11.
        for (int i = 0; i < halfMeshLength - 1; i++) {
            tris[ti++] = i;
            tris[ti++] = i + 1;
            tris[ti++] = halfMeshLength + i;

            tris[ti++] = i + 1;
            tris[ti++] = halfMeshLength + i + 1;
            tris[ti++] = halfMeshLength + i;
        }
        mesh.triangles = tris;

        // Calculate UVs
        CalculateUVs();
    }

    void CalculateUVs() {
        // INFO: see unity uv coordinates, flipped on v

        // The vertices are local, from 0 to width, so the uvs are independent from the water's position
        Vector2[] newUVs = new Vector2[mesh.vertices.Length];
        // The first half are top vertices; U is the vertex x as a fraction of the width times
        // repeatU, so x = 2.5 on width 5 with repeatU 2 gives U = 1.
        for (int i = 0; i < mesh.vertices.Length / 2; i++) {
            // distances from 0 to X
            float x = mesh.vertices[i].x;
            float uvx = x / waterSettings.width * textureSettings.repeatU;
            float uvy = -0.01f;

            newUVs[i] = new Vector2(uvx, uvy);
        }

        // Bottom
        for (int i = mesh.vertices.Length / 2; i < mesh.vertices.Length; i++) {
            // distances from 0 to X
            float x = mesh.vertices[i].x;
            float uvx = x / waterSettings.width * textureSettings.repeatU;
            // The bottom row gets V = -repeatV, so the texture runs repeatV times from surface to
            // bottom in the negative V direction.
            float uvy = -textureSettings.repeatV;

            newUVs[i] = new Vector2(uvx, uvy);
        }

        mesh.uv = newUVs;
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        mesh.Optimize();
    }

    //########################################################
    // Water triggers
    //########################################################
    public void makeSplash(int pIndex, float pVelocity) {
        // Sets rather than adds velocity, so a new splash replaces the node's current motion.
        allNodes[pIndex].velocity = pVelocity;
    }

    void SetTriggerPosition(int pIndex, float pY) {
        // Nodes outnumber triggers by one, so the last node has no trigger and is skipped.
        if (pIndex < surfaceTriggers.Length) {
            Vector3 tempTriggerPosition = surfaceTriggers[pIndex].gameObject.transform.localPosition;
            tempTriggerPosition.y = pY;
            surfaceTriggers[pIndex].gameObject.transform.localPosition = tempTriggerPosition;
        }
    }

    void SetupSurfaceTriggers() {
        // Delete old triggers
        for (int i = transform.childCount - 1; i >= 0; i--) {
            GameObject child = transform.GetChild(i).gameObject;
            DestroyImmediate(child);
        }

        // Create new triggers
        float nextTriggerX = waterSettings.width / waterSettings.numberOfSegments;
        surfaceTriggers = new Water2DTrigger[waterSettings.numberOfSegments];
        for (int i = 0; i < surfaceTriggers.Length; i++) {
            GameObject tempTrigger = new GameObject();
            tempTrigger.transform.parent = transform;
            tempTrigger.name = "Trigger_" + i;
            // Each trigger starts at the left node of its segment, and its box extends one segment
            // right and the full height down, so the triggers tile the water without overlap.
            tempTrigger.transform.localPosition = allNodes[i].position;

            surfaceTriggers[i] = tempTrigger.AddComponent<Water2DTrigger>();
            surfaceTriggers[i].triggerIndex = i;
            BoxCollider2D triggerCollider = tempTrigger.AddComponent<BoxCollider2D>();
            triggerCollider.isTrigger = true;
            triggerCollider.offset = new Vector2(nextTriggerX / 2.0f, -waterSettings.height / 2);
            triggerCollider.size = new Vector2(nextTriggerX, waterSettings.height);
        }
    }

    //########################################################
    // Calculate node positions
    //########################################################
    void CalculateNodeBuoyancy() {
        for (int i = 0; i < allNodes.Length; i++) {
            // With springconstant 0.005, damping 0.025, y = 1 and velocity 0, force is 0.005 and
            // acceleration is -0.005, pulling the node back toward 0.
            float force = waterProperties.springconstant * allNodes[i].position.y + allNodes[i].velocity * waterProperties.damping;

            allNodes[i].acceleration = -force;
            allNodes[i].position.y += allNodes[i].velocity;
            allNodes[i].velocity += allNodes[i].acceleration;


            SetTriggerPosition(i, allNodes[i].position.y);
        }

        float[] leftDeltas = new float[allNodes.Length];
        float[] rightDeltas = new float[allNodes.Length];

        // Lets go 4 times to dampen the sine wave effect further (6 times seem to be stable in my scene)
        for (int i = 0; i < 4; i++) {
            for (int j = 0; j < allNodes.Length; j++) {
                if (j > 0) {
                    // Each neighbour gains velocity toward this node's height in proportion to the
                    // difference; with spread 0.005, a node 1 above its left neighbour adds 0.005
                    // to that neighbour's velocity.
                    leftDeltas[j] = waterProperties.spread * (allNodes[j].position.y - allNodes[j - 1].position.y);
                    allNodes[j - 1].velocity += leftDeltas[j];
                }

                if (j < allNodes.Length - 1) {
                    rightDeltas[j] = waterProperties.spread * (allNodes[j].position.y - allNodes[j + 1].position.y);
                    allNodes[j + 1].velocity += rightDeltas[j];
                }
            }

            // Heights change only here, after every delta of the pass is computed, so the first
            // loop reads a consistent set of heights throughout the pass.
            for (int j = 0; j < allNodes.Length; j++) {
                if (j > 0)
                    allNodes[j - 1].position.y += leftDeltas[j];

                if (j < allNodes.Length - 1)
                    allNodes[j + 1].position.y += rightDeltas[j];
            }
        }
    }

    void CalculateNodes() {
        // Calculate for each line segment a vertex on top of surface
        allNodes = new Node[waterSettings.numberOfSegments + 1];
        float nextNodeX = waterSettings.width / waterSettings.numberOfSegments;

        for (int i = 0; i < allNodes.Length; i++) {
            allNodes[i] = new Node();
            allNodes[i].position = new Vector3(i * nextNodeX, 0, 0);
        }
    }

    Vector3[] GetNodeVertices() {
        Vector3[] nodeVertices = new Vector3[allNodes.Length];
        for (int i = 0; i < nodeVertices.Length; i++)
            nodeVertices[i] = allNodes[i].position;

        return nodeVertices;
    }

    // Calculate bottom mesh vertices
    Vector3[] GetBottomVertices() {
        // Uses the same x spacing as the nodes at depth -height, so each bottom vertex sits
        // directly below its node.
        int size = waterSettings.numberOfSegments + 1;
        Vector3[] vertices = new Vector3[size];
        float nextNodeX = waterSettings.width / waterSettings.numberOfSegments;

        for (int i = 0; i < vertices.Length; i++)
            vertices[i] = new Vector3(i * nextNodeX, -waterSettings.height, 0);

        return vertices;
    }

    //########################################################
    // Here we have all the tricky and useful functions
    //########################################################
    Vector3[] CombineVector3Arrays(Vector3[] array1, Vector3[] array2) {
        // Combines two arrays in one array
        Vector3[] combinedArray = new Vector3[array1.Length + array2.Length];
        Array.Copy(array1, combinedArray, array1.Length);
        Array.Copy(array2, 0, combinedArray, array1.Length, array2.Length);

        return combinedArray;
    }

    void OnTriggerEnter2D(Collider2D Hit) {
        // Entering the water adds buoyancyDragAdd to the base drag stored by the buoyancy node;
        // with base 1 and the default 10, drag becomes 11 until exit restores the base.
        if (Hit.GetComponent<Rigidbody2D>() != null) {
            Water2DBuoyancyNode tempNode = Hit.gameObject.GetComponent<Water2DBuoyancyNode> ();
            if (tempNode != null) {
                Hit.GetComponent<Rigidbody2D>().drag = tempNode.drag + tempNode.buoyancyDragAdd;
            }
        }
    }

    void OnTriggerExit2D(Collider2D Hit) {
        if (Hit.GetComponent<Rigidbody2D>() != null) {
            Water2DBuoyancyNode tempNode = Hit.gameObject.GetComponent<Water2DBuoyancyNode> ();
            if (tempNode != null) {
                Hit.GetComponent<Rigidbody2D>().drag = tempNode.drag;
            }
        }
    }

    //########################################################
    // Draw debug lines
    //########################################################
    void OnDrawGizmosSelected() {
        // Draw rectangle only when selected
        Gizmos.color = Color.green;
        // Outline of the water box in world space, offset like the collider because the water
        // hangs right and down from the origin.
        Gizmos.DrawWireCube(transform.position + new Vector3(waterSettings.width / 2.0f, -waterSettings.height / 2.0f, 0.0f), new Vector3(waterSettings.width, waterSettings.height, 0.1f));
    }

    void DebugDrawNodes() {
        if (allNodes != null)
            for (int i = 0; i < allNodes.Length; i++) {
                Gizmos.color = Color.green;
                Gizmos.DrawWireSphere(allNodes[i].position + transform.position, 0.2F);
            }

        Vector3[] bottomVertices = GetBottomVertices();
        for (int i = 0; i < bottomVertices.Length; i++) {
            Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(bottomVertices[i] + transform.position, 0.2F);
        }
    }
}
