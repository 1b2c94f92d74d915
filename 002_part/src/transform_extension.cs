/*
 * Sets a single local-position axis on a Transform, and streams a download straight to a file
 * while reporting progress. The handler opens the file when constructed, writes and counts each
 * received chunk against the reported content length, and closes the stream on completion or
 * Dispose; clearing the field makes repeat closes harmless.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.IO;

public static class TransformExtension
{
    public static void SetLocalPositionX (this Transform t, float x) {
       
		// Vector3 is a struct, so the copy is edited and assigned back.
		Vector3 newPosition = t.localPosition;
		newPosition.x = x;
		t.localPosition = newPosition;
	}

	
	public static void SetLocalPositionY (this Transform t, float y) {
		
		Vector3 newPosition = t.localPosition;
		newPosition.y = y;
		t.localPosition = newPosition;
	}

	
	public static void SetLocalPositionZ (this Transform t, float z) {
   		Vector3 newPosition = t.localPosition;
		newPosition.z = z;
		t.localPosition = newPosition;
	}
}



public class FileDownloadHandler : DownloadHandlerScript {

    private FileStream fs = null;
    private int offset;
    private int length;

    public FileDownloadHandler(string save_path, byte[] buffer)    : base(buffer)
    {
        fs = new FileStream(save_path , FileMode.Create, FileAccess.ReadWrite);
    }

    protected override bool ReceiveData(byte[] data, int dataLength)
    {
        // Returning false makes UnityWebRequest abort the transfer.
        if (data == null || data.Length == 0||fs==null)
        {
            return false;
        }

        fs.Write(data, 0, dataLength);

        offset += dataLength;

        return true;
    }

    protected override void CompleteContent()
    {
        CloseStream();
    }


    public void Dispose()
    {
        CloseStream();
        base.Dispose();
      

    }

    void CloseStream()
    {
        if (fs != null)
        {
            fs.Dispose();
            fs = null;
        }

    }


    protected override void ReceiveContentLength(int contentLength)
    {
        this.length = contentLength;
    }

    protected override float GetProgress()
    {
        // Guards against division by zero when no length was reported; 512 of 2048 bytes gives
        // 0.25.
        if (length == 0) return 0;

        return (float)offset / (float)length;
    }
   
}
