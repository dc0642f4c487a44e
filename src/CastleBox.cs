/*
 * Keeps castle sids read as a count followed by unsigned shorts, stored boxed in a list and
 * unboxed into an int array on request.
 */
using UnityEngine;

public class CastleBox  {

	private ArrayListYK castleSidList = new ArrayListYK ();

	public int[] getCastleSids(){
		int[] castleSids = new int[castleSidList.size()];
		for (int i = 0; i < castleSids.Length; i++) {
			castleSids[i] = (int)castleSidList.get(i);
		}
		return castleSids;
	}
	public object bytesRead(ByteBuffer data){
		int size = data.readUnsignedShort ();
		int[] temp = new int[size];
		for (int i = 0; i < size; i++) {
			temp[i] = data.readUnsignedShort();
		}
		castleSidList.clear ();
		for (int i = 0; i < size; i++) {
			castleSidList.add(temp[i]);
		}
		return this;
	}
}
