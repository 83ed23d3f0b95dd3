/*
 * Callback that receives the result of a download as one string.
 */
using System.Security.Cryptography.X509Certificates;
using UnityEngine;

public delegate void downLoadDoneHandler(string pResult);
