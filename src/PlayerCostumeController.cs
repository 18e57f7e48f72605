/*
 * Shows one costume piece on a player preview. The piece's part type selects the body, head or
 * rider sprites, which then get the piece's sprite id and a tint, and the piece's parent gets a
 * punch-scale pop. A lock icon shows when the piece is not allowed in the current game type.
 * Visibility goes through SetSpriteState, which turns the MeshRenderer on or off; it only
 * activates inactive GameObjects and never deactivates them, so hiding a piece disables its
 * renderer.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class PlayerCostumeController : MonoBehaviour {
    [SerializeField]
    tk2dSprite leftBodySprite;
    [SerializeField]
    tk2dSprite rightBodySprite;

    [SerializeField]
    tk2dSprite leftHeadSprite;
    [SerializeField]
    tk2dSprite rightHeadSprite;

    [SerializeField]
    tk2dSprite[] riderSprites;
    [SerializeField]
    tk2dSprite[] faceSprites;

    [SerializeField]
    float punchScaleAmount;
    [SerializeField]
    float punchScaleDuration;

    [SerializeField]
    tk2dSprite bodyLockIcon;
    [SerializeField]
    tk2dSprite headLockIcon;

    public void SetCostumePiece(CostumeData data, Color tintColor) {
        CostumePartType targetCostumePart = data.CostumeType;
        string targetCostumeID = data.Sprite;

        //Force the costume color to white for this piece
        if (!data.AllowCostumeTint) {
            tintColor = Color.white;
        }

        // The icon is shown when the demo rules disallow this piece's game versions.
        SetLockIconState(!DemoManager.IsItemAllowedInCurrentGameType(data.AllowedGameVersions), targetCostumePart);

        switch (targetCostumePart) {
            case CostumePartType.Body:
                StartCostumeScale(leftBodySprite.transform.parent);
                SetCostumeSprite(targetCostumeID, tintColor, leftBodySprite, rightBodySprite);
                // A body piece hides the rider and face sprites, since the two exclude each other.
                SetRiderSpriteState(false);
                break;
            case CostumePartType.Head:
                StartCostumeScale(leftHeadSprite.transform.parent);
                SetCostumeSprite(targetCostumeID, tintColor, leftHeadSprite, rightHeadSprite);
                break;
            case CostumePartType.Rider:
                // Both body halves are hidden first; with an empty id the rider sprites are left
                // as they were.
                SetSpriteState(leftBodySprite, false);
                SetSpriteState(rightBodySprite, false);
                                
                if (!string.IsNullOrEmpty(targetCostumeID)) {
                    SetRiderSpriteState(true);
                    // Scales the grandparent of the first face sprite, so faceSprites must have at
                    // least one entry.
                    StartCostumeScale(faceSprites[0].transform.parent.parent);
                    SetCostumeSprite(targetCostumeID, tintColor, faceSprites);
                }
                break;
            case CostumePartType.Skin:
                break;
        }
    }

    void SetLockIconState(bool isEnabled, CostumePartType lockIconType) {
        //Grab the right object to hide or show
        tk2dSprite icon = bodyLockIcon;
        switch (lockIconType) {
            case CostumePartType.Body:
                icon = bodyLockIcon;
                break;
            case CostumePartType.Head:
                icon = headLockIcon;
                break;
        }

        //As long as the icon isn't null, set it either active or not - don't depend on the existing state
        if (icon != null) {
            icon.gameObject.SetActive(isEnabled);
        }
    }

    void SetRiderSpriteState(bool state) {
        var riderAndFaceSprites = riderSprites.Concat(faceSprites);
        foreach (tk2dSprite riderSprite in riderAndFaceSprites) {
            SetSpriteState(riderSprite, state);
        }
    }

    void StartCostumeScale(Transform scalingObject) {
        // Unity cannot start a coroutine on an inactive object, so the pop is skipped while the
        // preview is hidden.
        if (gameObject.activeInHierarchy) {
            StartCoroutine(PunchCostumeScale(scalingObject));
        }
    }

    IEnumerator PunchCostumeScale(Transform scalingObject) {
        // Stops the previous tween by name and resets the scale, so quick repeated changes don't
        // stack punches.
        iTween.StopByName(scalingObject.gameObject, "fadeInCostume");
        scalingObject.localScale = Vector3.one;

        yield return new WaitForFixedUpdate();

        Vector3 punchAmount = new Vector3(punchScaleAmount, punchScaleAmount, punchScaleAmount);
        iTween.PunchScale(scalingObject.gameObject, iTween.Hash("amount", punchAmount, "time", punchScaleDuration, "name", "fadeInCostume"));
    }

    void SetCostumeSprite(string id, Color tintColor, params tk2dBaseSprite[] costumeSprites) {

        // A non-empty id shows, re-sprites and tints each non-null sprite, and an empty id hides
        // them.
        if (costumeSprites != null) {
            foreach (tk2dBaseSprite targetSprite in costumeSprites) {
                if (!string.IsNullOrEmpty(id)) {
                    if (targetSprite == null)
                        continue;

                    SetSpriteState(targetSprite, true);
                    targetSprite.SetSprite(id);
                    targetSprite.color = tintColor;
                }
                else if (targetSprite != null) {
                    SetSpriteState(targetSprite, false);
                }
            }
        }
        else {
            Debug.LogWarning("Missing Costume piece sprite");
        }
    }

    void SetSpriteState(Component costumeSprite, bool state) {
        if (!costumeSprite.gameObject.activeSelf) {
            costumeSprite.gameObject.SetActive(state);
        }

        MeshRenderer rend = costumeSprite.GetComponent<MeshRenderer>();
        if (rend != null) {
            rend.enabled = state;
        }
    }
}
