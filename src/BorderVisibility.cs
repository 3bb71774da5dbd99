/*
 * Fades the four area border materials and the inner border material by how close the player is.
 * Each frame it takes the nearest collider bounds in each border group. Inside the full-visibility
 * distance the shader gets its visible values, beyond the no-visibility distance its invisible
 * ones, and in between a linear blend. The inner border uses its own pair of distances.
 */
using System.Collections.Generic;
using UnityEngine;

public class BorderVisibility : MonoBehaviour
{
    private float visibleFill = 0.1f;
    private float visibleFresnelPower = 5;
    private float invisibleFresnelPower = 1000;
    private float visibleOffset = 0.16f;
    private float invisibleOffset = 1f;


    /// <summary>
    /// The full distance must sit below the no-visibility distance. If the two are equal the blend
    /// band is empty, and nothing divides by zero.
    /// </summary>
    public float fullVisibilityDistance;
    public float noVisibilityDistance;
    public float innerFullVisDist;
    public float innerNoVisDist;
    public Transform playerTrans;
    /// <summary>
    /// Never assigned, so it keeps the float default 0, which is also where the blended _Fill ends.
    /// </summary>
    private float invisibleFill;

    public Material jungleBorderMaterial;
    public Material beachBorderMaterial;
    public Material mythicalBorderMaterial;
    public Material mountainBorderMaterial;
    public Material innerBorderMaterial;

    public Transform jungleBorders;
    public Transform beachBorders;
    public Transform mythicalBorders;
    public Transform mountainBorders;
    public Transform innerBorders;

    /// <summary>
    /// Start fills these in matching order, so borderParents[i] pairs with borderMaterials[i];
    /// innerBorders is kept out and handled on its own.
    /// </summary>
    private List<Transform> borderParents = new List<Transform>();
    private List<Material> borderMaterials = new List<Material>();

    // Start is called before the first frame update
    void Start()
    {
        borderParents.Add(jungleBorders);
        borderParents.Add(beachBorders);
        borderParents.Add(mythicalBorders);
        borderParents.Add(mountainBorders);

        borderMaterials.Add(jungleBorderMaterial);
        borderMaterials.Add(beachBorderMaterial);
        borderMaterials.Add(mythicalBorderMaterial);
        borderMaterials.Add(mountainBorderMaterial);
    }

    // Update is called once per frame
    void Update()
    {
        float closestBorderDist;
        for (int i = 0; i < borderParents.Count; i++)
        {

            // An empty group yields positive infinity, which falls through to the invisible
            // branch.
            closestBorderDist = closestBorder(borderParents[i]);
            if(closestBorderDist < fullVisibilityDistance)
            {
                borderMaterials[i].SetFloat("_Fill", visibleFill);
                borderMaterials[i].SetFloat("_Fresnel_Power", visibleFresnelPower);
                borderMaterials[i].SetFloat("_Offset", visibleOffset);
            }
            else if(closestBorderDist < noVisibilityDistance)
            {
                // Worked example: full 10, no-visibility 30 and distance 20 give t = 0.5, so _Fill
                // is 0.05, _Fresnel_Power is 502.5 and _Offset is 0.58.
                borderMaterials[i].SetFloat("_Fill", visibleFill - (visibleFill*((closestBorderDist - fullVisibilityDistance) / (noVisibilityDistance - fullVisibilityDistance))));
                borderMaterials[i].SetFloat("_Fresnel_Power",  visibleFresnelPower + ((invisibleFresnelPower - visibleFresnelPower) * ((closestBorderDist - fullVisibilityDistance) / (noVisibilityDistance - fullVisibilityDistance))));
                borderMaterials[i].SetFloat("_Offset",  visibleOffset + ((invisibleOffset - visibleOffset) * ((closestBorderDist - fullVisibilityDistance) / (noVisibilityDistance - fullVisibilityDistance))));
            }
            else
            {
                borderMaterials[i].SetFloat("_Fill", invisibleFill);
                borderMaterials[i].SetFloat("_Fresnel_Power", invisibleFresnelPower);
                borderMaterials[i].SetFloat("_Offset", invisibleOffset);
            }
        }

        // The same three bands apply, measured against innerFullVisDist and innerNoVisDist.
        float innerBorderDist = closestBorder(innerBorders);

        if (innerBorderDist < innerFullVisDist)
        {
            innerBorderMaterial.SetFloat("_Fill", visibleFill);
            innerBorderMaterial.SetFloat("_Fresnel_Power", visibleFresnelPower);
            innerBorderMaterial.SetFloat("_Offset", visibleOffset);
        }
        else if (innerBorderDist < innerNoVisDist)
        {
            innerBorderMaterial.SetFloat("_Fill", visibleFill - (visibleFill * ((innerBorderDist - innerFullVisDist) / (innerNoVisDist - innerFullVisDist))));
            innerBorderMaterial.SetFloat("_Fresnel_Power", visibleFresnelPower + ((invisibleFresnelPower - visibleFresnelPower) * ((innerBorderDist - innerFullVisDist) / (innerNoVisDist - innerFullVisDist))));
            innerBorderMaterial.SetFloat("_Offset", visibleOffset + ((invisibleOffset - visibleOffset) * ((innerBorderDist - innerFullVisDist) / (innerNoVisDist - innerFullVisDist))));
        }
        else
        {
            innerBorderMaterial.SetFloat("_Fill", invisibleFill);
            innerBorderMaterial.SetFloat("_Fresnel_Power", invisibleFresnelPower);
            innerBorderMaterial.SetFloat("_Offset", invisibleOffset);
        }
    }

    private float closestBorder(Transform parentTrans)
    {
        float minDist = float.PositiveInfinity; //initializing a minimum value to be updated later
        float dist;
        foreach(Transform borderPart in parentTrans)
        {
            //distance from Player to closest point on Border object's Bounding Box
            dist = Vector3.Distance(borderPart.GetComponent<Collider>().ClosestPointOnBounds(playerTrans.position), playerTrans.position);
            // Every child must carry a Collider. ClosestPointOnBounds uses the axis-aligned box,
            // so the distance is 0 anywhere inside that box, even away from the mesh.
            minDist = Mathf.Min(minDist, dist);
        }
        return minDist;
    }

    //reseting values for next play session
    private void OnApplicationQuit()
    {
        for (int i = 0; i < borderParents.Count; i++)
        {
            borderMaterials[i].SetFloat("_Fill", visibleFill);
            borderMaterials[i].SetFloat("_Fresnel_Power", visibleFresnelPower);
            borderMaterials[i].SetFloat("_Offset", visibleOffset);
        }
        innerBorderMaterial.SetFloat("_Fill", visibleFill);
        innerBorderMaterial.SetFloat("_Fresnel_Power", visibleFresnelPower);
        innerBorderMaterial.SetFloat("_Offset", visibleOffset);
    }
}
