/*
 * A skill that, when cast, places a copy of the mine prefab at this object's position.
 */
using UnityEngine;

public class Landmine : SkillBase {
    [SerializeField]
    private GameObject mine;

	protected override void Cast()
    {
        Instantiate(mine, transform.position, Quaternion.identity);
    }
}
