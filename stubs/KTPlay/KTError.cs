// Stand-in for KTPlay's KTError: an error the service reported, read from its decoded JSON (error_code, error_description).
using System;
using System.Collections;

public class KTError
{
    public long code;
    public string description;

    public KTError(Hashtable info)
    {
        if (info == null)
        {
            return;
        }
        object c = info["error_code"];
        if (c != null)
        {
            code = Convert.ToInt64(c);
        }
        description = info["error_description"] as string;
    }
}
