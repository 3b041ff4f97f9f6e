using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Called when every request of a download has ended: the finished requests and the error code.
/// </summary>
public delegate void WWWAllRequestCompleted(List<WWW> wwwList, ErrorCode errorCode, LoadCommand command);
