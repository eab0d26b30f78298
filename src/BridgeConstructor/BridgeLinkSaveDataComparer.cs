/*
 * Decides when two saved bridge links count as the same link: same link type, same track flag, and
 * endpoints that match after rounding to whole units, in either direction. The hash uses the same
 * fields and adds the two rounded ends together, so a link and its reverse always hash alike,
 * which keeps hashing consistent with the direction-free equality.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BridgeConstructor
{
	public class BridgeLinkSaveDataComparer : IEqualityComparer<BridgeLinkSaveData> {

	    bool IEqualityComparer<BridgeLinkSaveData>.Equals(BridgeLinkSaveData a, BridgeLinkSaveData b) {
	        return IsEqual(a, b);
	    }

	    /// <summary>
	    /// Hashes what IsEqual compares, the rounded ends summed so that either direction gives the
	    /// same hash.
	    /// </summary>
	    int IEqualityComparer<BridgeLinkSaveData>.GetHashCode(BridgeLinkSaveData b) {
	        return b.linkType.GetHashCode() ^ b.isTrack.GetHashCode() * 7
	            ^ (Mathf.RoundToInt(b.posFrom.x) + Mathf.RoundToInt(b.posTo.x)) * 31
	            ^ (Mathf.RoundToInt(b.posFrom.y) + Mathf.RoundToInt(b.posTo.y)) * 17;
	    }

	    internal static bool IsEqual(BridgeLinkSaveData a, BridgeLinkSaveData b) {
	        return a.isTrack == b.isTrack && a.linkType == b.linkType && AreInSameLocation(a, b);
	    }

	    private static bool AreInSameLocation(BridgeLinkSaveData a, BridgeLinkSaveData b){
	    	// Rounding to the nearest integer means that positions 2.4 and 1.6 both become 2, so
	    	// small drift in saved positions does not break a match.
	    	int aX1 = Mathf.RoundToInt(a.posFrom.x);
	        int aY1 = Mathf.RoundToInt(a.posFrom.y);

	        int aX2 = Mathf.RoundToInt(a.posTo.x);
	        int aY2 = Mathf.RoundToInt(a.posTo.y);
	        
	        int bX1 = Mathf.RoundToInt(b.posFrom.x);
	        int bY1 = Mathf.RoundToInt(b.posFrom.y);
	        
	        int bX2 = Mathf.RoundToInt(b.posTo.x);
	        int bY2 = Mathf.RoundToInt(b.posTo.y);

	        // The second call swaps b's ends, so a link from (1,2) to (3,4) equals one from (3,4)
	        // to (1,2).
	        return IsSameVector(aX1, aY1, aX2, aY2, bX1, bY1, bX2, bY2) || IsSameVector(aX1, aY1, aX2, aY2, bX2, bY2, bX1, bY1);
	    }
		private static bool IsSameVector(int aX1, int aY1, int aX2, int aY2, int bX1, int bY1, int bX2, int bY2){
			return aX1 == bX1 && aY1 == bY1 && aX2 == bX2 && aY2 == bY2;
		}

	}
}
