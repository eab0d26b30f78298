/*
 * Picks a grid item prefab for each objective from four prefabs set in the inspector, choosing by
 * the objective's runtime type.
 */
using UnityEngine;

public class ObjectivesGridItemPrefabProvider : MonoBehaviour, IGridItemPrefabProvider<IObjective>
{
    [SerializeField]
    private GameObject finishObjectivePrefab;
    [SerializeField]
    private GameObject scoreObjectivePrefab;
    [SerializeField]
    private GameObject starsObjectivePrefab;
    [SerializeField]
    private GameObject flipsObjectivePrefab;
    /// <summary>
    /// The type checks run in order and the first match wins. An objective of any other type throws
    /// InvalidOperationException, so each new objective type needs its own prefab field and branch
    /// here.
    /// </summary>
    GameObject IGridItemPrefabProvider<IObjective>.GetPrefab(IObjective item)
    {
        if (item is FinishObjective) {
            return finishObjectivePrefab;
        }
        if (item is ScoreObjective) {
            return scoreObjectivePrefab;
        }
        if (item is StarsObjective) {
            return starsObjectivePrefab;
        }
        if (item is FlipsObjective) {
            return flipsObjectivePrefab;
        }
        throw new System.InvalidOperationException();
    }
}
