/*
 * Singleton that maps motif names to display colors and builds new motifs from two existing ones.
 * Combine brings the two into a shared key, then joins the first fragment of one to the last
 * fragment of the other. Overlap prepares two copies to sound together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MotifCoordinator : Singleton<MotifCoordinator> {

    Dictionary<string, Color> motifColors;

    IEnumerator Start() {
        // Waits one frame so PlayerManager.Start has created the players. Until then motifColors
        // is null and GetMotifColor fails.
        yield return 0;
        motifColors = new Dictionary<string, Color>();
        motifColors.Add("Default", new Color(0.8f, 0.8f, 0.8f, 1f));
        for (int i = 0; i < PlayerManager.Instance.Players.Count; i++) {
            motifColors.Add("Player " + (i + 1), PlayerManager.Instance.Players[i].Visuals.color);
        }
        motifColors.Add("Wings", TokenManager.Instance.WingsTokenPrefab.WingVisual.color);
        motifColors.Add("Sun", TokenManager.Instance.SunTokenPrefab.SunVisual.color);
    }

    public Color GetMotifColor(string motif) {
        if (motifColors.ContainsKey(motif)) {
            return motifColors[motif];
        } else {
            return motifColors["Default"];
        }
    }

    public Motif Combine(Motif a, Motif b, bool firstInstrument = false) {
        Motif newMotif = new Motif(a.Key, firstInstrument ? a.Instrument : b.Instrument);

        // First, equalize the keys.
        bool keyUp = Random.value > 0.5f;
        Key prevKey = a.Key;
        if (keyUp) {
            a.ChangeKey(b.Key);
        } else {
            prevKey = b.Key;
            b.ChangeKey(a.Key);
        }

        // Now, combine the motifs into the newMotif.
        newMotif.Notes.AddRange(a.GetFragment(0));
        newMotif.Fragments.Add(a.Fragments[0]);
        newMotif.Notes.AddRange(b.GetLastFragment());
        Tuple<int, int> newFragment = b.Fragments[b.Fragments.Count - 1];
        // Renumbers b's last fragment to start right after a's first: with a's (0,3) and b's
        // (5,8), the offset is -1, giving (4,7).
        int offset = a.Fragments[0].Second + 1 - newFragment.First;
        newFragment.First += offset;
        newFragment.Second += offset;
        newMotif.Fragments.Add(newFragment);

        // Restore the motifs to their original keys
        if (keyUp) {
            a.ChangeKey(prevKey);
        } else {
            b.ChangeKey(prevKey);
        }

        newMotif.Name = a.Name + " + " + b.Name;

        return newMotif;
    }

    public Motif[] Overlap(Motif a, Motif b, bool consonant) {
        Motif[] overlappedMotifs = new Motif[2];
        overlappedMotifs[0] = new Motif(a);
        overlappedMotifs[1] = new Motif(b);

        if (consonant) {
            overlappedMotifs[1].ChangeKey(overlappedMotifs[0].Key);
        } else {
            Key k = overlappedMotifs[0].Key;
            // The dissonant case uses a fundamental one semitone above the first motif's. It is
            // set on a copy, so the first motif's key stays.
            k.SetFundamental(new Note(k.Fundamental.Pitch + 1, k.Fundamental.Duration, k.Fundamental.Octave));
            overlappedMotifs[1].ChangeKey(k);
        }

        // Augment doubles each duration and Repeat doubles the note count, so both copies' total
        // lengths double; the first copy also drops an octave.
        overlappedMotifs[0].Augment();
        overlappedMotifs[0].Transpose(-12);
        overlappedMotifs[1].Repeat();

        return overlappedMotifs;
    }
}
