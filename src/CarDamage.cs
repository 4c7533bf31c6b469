/*
 * Dents car meshes on impact and drains a damage budget. Start keeps a copy of each mesh's
 * original vertices. Each collision spends budget and passes every contact to OnMeshForce with a
 * strength from 0 to 1. OnMeshForce pushes vertices inside destroyRange of the contact, with a
 * falloff by distance, toward a mix of "away from impact" and "toward the car's centre". Repair
 * puts the saved vertex arrays back.
 */
using UnityEngine;

public class CarDamage : MonoBehaviour
{

    public float maxDamage = 1.0f;
    public float maxCollPower = 30.0f;
    public float destroyRange = 0.6f;
    public MeshFilter[] meshes;
    private Vector3[][] vertices;
    public float dirManipulator;
    public float Defense = 2000;
    private float sqrDestRange;
    public float can;
    public void Start()
    {
        // Squared so vertex distances can be compared through sqrMagnitude without square roots.
        sqrDestRange = destroyRange * destroyRange;

        // An empty meshes array falls back to this object's own MeshFilter.
        if (meshes.Length == 0)
        {
            meshes = new MeshFilter[1];
            meshes[0] = this.GetComponent<MeshFilter>();
        }

        vertices = new Vector3[meshes.Length][];

        for (int i = 0; i < meshes.Length; i++)
        {
            // The vertices property returns a copy, so these arrays stay as the undamaged shape
            // for Repair.
            vertices[i] = meshes[i].mesh.vertices;
            meshes[i].mesh.MarkDynamic();
        }
    }


    public void OnCollisionEnter(Collision coll)
    {
        if (coll.contacts.Length > 0)
        {
            // can is a budget cut once a collision by impact speed; below zero the game switches
            // to the GameOver screen.
            can -= coll.relativeVelocity.magnitude;
            if (can < 0)
            {
                NavigationManager.Get("Game").gameObject.SetActive(false);
                NavigationManager.Get("GameOver").gameObject.SetActive(true);
            }
            for (int i = 0; i < coll.contacts.Length; i++)
            {
                // Each pass dents at its own contact.
                Vector3 collPoint = coll.contacts[i].point;
                Vector3 collForce = coll.relativeVelocity;


                Vector3 toCentre = transform.position - collPoint;
                // Impact speed weighted by how squarely the contact normal faces the centre; 15
                // units/s head-on over maxCollPower 30 gives strength 0.5.
                float dot = collForce.magnitude * Vector3.Dot(coll.contacts[i].normal, toCentre.normalized);


                OnMeshForce(collPoint, Mathf.Clamp01(dot / maxCollPower), coll.contacts[i].normal);

            }
        }
    }

    public void OnMeshForce(Vector3 originPos, float force, Vector3 normal)
    {
        force = Mathf.Clamp01(force);

        for (var i = 0; i < meshes.Length; i++)
        {
            Vector3[] ver = meshes[i].mesh.vertices;

            for (var j = 0; j < ver.Length; j++)
            {
                // Approximate world position: scaled by this object's localScale, then rotated and
                // offset by the mesh object's transform.
                Vector3 v = Vector3.Scale(ver[j], transform.localScale);
                Vector3 transformedVertice = meshes[i].transform.position + meshes[i].transform.rotation * v;
                Vector3 dir = transformedVertice - originPos;

                Vector3 newdir = transform.position - transformedVertice;
                // The inward direction is kept horizontal so dents do not lift or sink the body.
                newdir.y = 0;

                if (dir.sqrMagnitude < sqrDestRange)
                {
                    // Linear falloff on squared distance: a vertex at half the range gets dirInd
                    // 0.25 and moves force * 0.75 * maxDamage.
                    float dirInd = Mathf.Clamp01(dir.sqrMagnitude / sqrDestRange);
                    float distance = force * (1 - dirInd) * maxDamage;

                    // dirManipulator 0 pushes straight away from the impact and 1 pushes toward
                    // the centre; values in between blend the two.
                    Vector3 push = Vector3.Slerp(dir, newdir, dirManipulator).normalized;

                    // The world-space push is turned back into local space before being added to
                    // the vertex.
                    ver[j] += Quaternion.Inverse(transform.rotation) * push * distance;

                }
            }
            meshes[i].mesh.vertices = ver;
            meshes[i].mesh.RecalculateBounds();
        }
    }

    public void Repair()
    {
        for (var i = 0; i < meshes.Length; i++)
        {
            // Assigns the arrays saved in Start, restoring the mesh shape.
            meshes[i].mesh.vertices = vertices[i];
        }
    }
}
