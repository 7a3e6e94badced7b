/*
 * Creates one history entry from the prefab for each deck that DeckManager.GetRecentHistory
 * returns, and parents each entry under this object.
 */
using UnityEngine;

public class HistoryViz : MonoBehaviour {
    public GameObject deckVizPrefab;

    void Start() {
        foreach (Deck deck in DeckManager.GetRecentHistory()) {
            GameObject deckObj = Instantiate(deckVizPrefab);
            HistoryDeckViz deckViz = deckObj.GetComponent<HistoryDeckViz>();
            deckViz.deck = deck;
            deckViz.transform.SetParent(transform, false);
        }
    }
}
