/*
 * Interface whose implementers supply one method, GetWin, returning an int.
 */
using UnityEngine;

public interface MiniGame {
	int GetWin();
}
