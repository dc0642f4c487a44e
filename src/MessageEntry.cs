/*
 * Wraps a Message and passes byte reads and writes straight to it; the no-argument constructor
 * leaves no message to pass them to.
 */
using System;

public class MessageEntry {

	private Message message;

	public MessageEntry(){
	}

	public MessageEntry(Message message){
		this.message = message;
	}

	public void bytesWrite(ByteBuffer data){
		message.bytesWrite(data);
	}
	public Object  bytesRead(ByteBuffer data){
		message.bytesRead(data);
		return this;
	}
	
	public Message getMessage(){
		return message;
	}
}
