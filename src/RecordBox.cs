/*
 * Holds union records rebuilt from a one-byte count followed by each Record, so one read yields at
 * most 255 records.
 */
using UnityEngine;

public class RecordBox{
	
	public ArrayListYK list = new ArrayListYK();
	
	public static int MAX_RECORD = 30;
	
	public object bytesRead(ByteBuffer data){
		list.clear();
		int size = data.readUnsignedByte();
		Record r = null;
		for(int i = 0; i < size;i ++){
			r = new Record();
			r.bytesRead(data);
			list.add(r);
		}
		return this;
	}
	
	public Record[] getRecords(){
		Record[] records = new Record[list.size()];
		list.toArray(records);
		return records;
	}
	
}
