/*
 * Shop item whose coin text, when UpdateLocale is set, is rewritten from the localized SHOPGOLD
 * format each time it is enabled, with NumberOfGold as the format argument.
 */
using TMPro;
using UnityEngine;

public class PGInAppProduct : MonoBehaviour
{
    public string productID;
    public bool NonConsumable;
    public PGTextMesh tmPrice;
    public TextMeshPro tmCoinText;
    public bool UpdateLocale;
    public int NumberOfGold;

    public Collider coll;
    public tk2dBaseSprite _s;

    void OnDestroy()
    {
        // The ads-removed handler is removed only for non-consumable products.
        if (NonConsumable)
            PGEvents.OnAdsRemoved -= PGEvents_OnAdsRemoved;
    }

    // Use this for initialization
    void Start()
    {
        
    }

    void OnEnable()
    {
        UpdatePrice();
    }

    void PGEvents_OnAdsRemoved()
    {
        Purchased();
    }

    public void Purchased()
    {
        //nothing
    }

    public void UpdatePrice()
    {
        if (this.UpdateLocale)
            this.tmCoinText.text = string.Format(PGLocalization.inst.GetString("SHOPGOLD"), NumberOfGold);
    }
}
