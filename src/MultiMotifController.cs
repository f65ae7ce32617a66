/*
 * Holds two built motifs and plays either one, or plays randomly ordered combinations and overlaps
 * of them through SoundEngine.
 */
using UnityEngine;

public class MultiMotifController : MonoBehaviour {

    public MotifBuilder motif1;
    public MotifBuilder motif2;
    Motif currentMotif;

    /// <summary>
    /// Relies on both builders having already built their motifs. Each motif is moved into a random
    /// major key.
    /// </summary>
    void Start() {
        motif1.motif.ChangeKey(new Key(Note.RandomNote, Key.Scale.Major));
        motif2.motif.ChangeKey(new Key(Note.RandomNote, Key.Scale.Major));
        currentMotif = motif1.motif;
    }

    void Update() {
    }

    public void Play() {
        StartCoroutine(SoundEngine.Instance.PlayMotif(currentMotif));
    }

    public void Play1() {
        currentMotif = motif1.motif;
        Play();
    }

    public void Play2() {
        currentMotif = motif2.motif;
        Play();
    }

    public void Combine() {
        if (Random.value < 0.5f) {
            currentMotif = MotifCoordinator.Instance.Combine(motif1.motif, motif2.motif);
        } else {
            currentMotif = MotifCoordinator.Instance.Combine(motif2.motif, motif1.motif);
        }
        Play();
    }

    public void Overlap() {
        Motif[] overlapped;
        if (Random.value < 0.5f) {
            // Both overlapped copies start in the same frame, because each Play starts its
            // coroutine with the motif that is current at that call.
            overlapped = MotifCoordinator.Instance.Overlap(motif1.motif, motif2.motif, Random.value < 0.5f);
        } else {
            overlapped = MotifCoordinator.Instance.Overlap(motif2.motif, motif1.motif, Random.value < 0.5f);
        }

        currentMotif = overlapped[0];
        Play();
        currentMotif = overlapped[1];
        Play();
    }
}
