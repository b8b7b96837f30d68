/*
 * Tracks a bonus for arrow hits on a scarecrow and leaves a visible arrow at the part that was
 * struck. Each hit message spawns a copy of inactiveArrow at this object's position, moves it by a
 * fixed offset for that part plus random jitter, tilts it randomly, adds 10, 5 or 3 to the static
 * bonus and counts a hit in ScoreManager. The spawned arrows are kept in a list so
 * GameStartedCastle can destroy them and reset the bonus. GameCompletedCastle writes the bonus
 * into a localised label.
 */
using UnityEngine;
using System.Collections.Generic;

public class ScoreScarecrow : MonoBehaviour {

    public static int scarecrowBonus = 0;

    public Transform inactiveArrow;

    public SpriteText scarecrowBonusText;

    /// <summary>
    /// Holds every arrow spawned by the hit handlers, and it is emptied only at game start.
    /// </summary>
    private List<GameObject> arrows = new List<GameObject>();

	// Use this for initialization
	void Start () 
    {
        Messenger.AddListener("HitScarecrowTorso", OnHitTorso);
        Messenger.AddListener("HitScarecrowHead", OnHitHead);
        Messenger.AddListener("HitScarecrowLeftArm", OnHitLeftArm);
        Messenger.AddListener("HitScarecrowRightArm", OnHitRightArm);
        Messenger.AddListener("GameCompletedCastle", OnGameComplete);
        Messenger.AddListener("GameStartedCastle", OnGameStart);
	}

    void OnGameStart()
    {
        scarecrowBonus = 0;

        for (int i = 0; i < arrows.Count; i++)
        {
            // Unity runs Destroy at the end of the frame, so clearing the list right afterwards
            // only drops the references.
            Destroy(arrows[i]);
        }

        arrows.Clear();
    }

    void OnGameComplete()
    {
        // The bonus is passed as the only format argument of the localised string.
        scarecrowBonusText.Text = Localisation.GetString("GUI_SCARECROW_BONUS", new string[] { scarecrowBonus.ToString() });
    }

    void OnDestroy()
    {
        Messenger.RemoveListener("HitScarecrowTorso", OnHitTorso);
        Messenger.RemoveListener("HitScarecrowHead", OnHitHead);
        Messenger.RemoveListener("HitScarecrowLeftArm", OnHitLeftArm);
        Messenger.RemoveListener("HitScarecrowRightArm", OnHitRightArm);
        Messenger.RemoveListener("GameCompletedCastle", OnGameComplete);
        Messenger.RemoveListener("GameStartedCastle", OnGameStart);
    }

    void OnHitTorso()
    {
        // With the +1.5 base added below, torso arrows land 1.8 to 3.25 above the object and up to
        // 0.25 to either side.
        float offsetY = Random.Range(0.3f, 1.75f);
        float offsetX = Random.Range(-0.25f, 0.25f);
        float offsetZ = Random.Range(-0.2f, 0.2f);
        
        Transform a = (Transform)Instantiate(inactiveArrow, transform.position, Quaternion.identity);
        arrows.Add(a.gameObject);
        // Each copy turns half round about Y, with small random X and Z tilts so stuck arrows
        // differ.
        a.Rotate(new Vector3(Random.Range(-10f, 10f), 180, Random.Range(-6f, 6f)));
        Vector3 p = a.position;
        p.x += offsetX;
        p.y += offsetY + 1.5f;
        p.z += offsetZ;
        a.position = p;

        scarecrowBonus += 5;
        // Scarecrow hits raise the shared hit counter but not ScoreManager.score. The bonus is
        // kept separately.
        ScoreManager.arrowsHit++;
    }

    void OnHitRightArm()
    {
        float offsetY = Random.Range(-0.05f, 0.05f);
        float offsetX = Random.Range(-0.35f, 0.35f);
        float offsetZ = Random.Range(-0.2f, 0.2f);

        Transform a = (Transform)Instantiate(inactiveArrow, transform.position, Quaternion.identity);
        arrows.Add(a.gameObject);
        a.Rotate(new Vector3(Random.Range(-10f, 10f), 180, Random.Range(-6f, 6f)));
        Vector3 p = a.position;
        // The right arm sits 0.65 to the +X side and 3.15 up, and OnHitLeftArm mirrors this with
        // -0.65.
        p.x += offsetX + 0.65f;
        p.y += offsetY + 3.15f;
        p.z += offsetZ;
        a.position = p;

        scarecrowBonus += 3;
        ScoreManager.arrowsHit++;
    }

    void OnHitLeftArm()
    {
        float offsetY = Random.Range(-0.05f, 0.05f);
        float offsetX = Random.Range(-0.35f, 0.35f);
        float offsetZ = Random.Range(-0.2f, 0.2f);

        Transform a = (Transform)Instantiate(inactiveArrow, transform.position, Quaternion.identity);
        arrows.Add(a.gameObject);
        a.Rotate(new Vector3(Random.Range(-10f, 10f), 180, Random.Range(-6f, 6f)));
        Vector3 p = a.position;
        p.x += offsetX + -0.65f;
        p.y += offsetY + 3.15f;
        p.z += offsetZ;
        a.position = p;

        scarecrowBonus += 3;
        ScoreManager.arrowsHit++;
    }

    void OnHitHead()
    {
        float offsetY = Random.Range(-0.15f, 0.15f);
        float offsetX = Random.Range(-0.15f, 0.15f);
        float offsetZ = Random.Range(-0.2f, 0.2f);

        Transform a = (Transform)Instantiate(inactiveArrow, transform.position, Quaternion.identity);
        arrows.Add(a.gameObject);
        a.Rotate(new Vector3(Random.Range(-10f, 10f), 180, Random.Range(-6f, 6f)));
        Vector3 p = a.position;
        p.x += offsetX;
        // Head arrows land 3.35 to 3.65 up and earn the largest bonus, 10.
        p.y += offsetY + 3.5f;
        p.z += offsetZ;
        a.position = p;

        scarecrowBonus += 10;
        ScoreManager.arrowsHit++;
    }

    // Update is called once per frame
    void Update () {
	
	}
}
