/// <summary>
/// Holds an integer total split randomly between two fields; Add and Dec change only the second.
/// </summary>
public class counter {

private int cnt1, cnt2;

public counter(int cnt) {
count = cnt;
}

public int count {
get { return cnt1+cnt2; }
set {
cnt1 = UnityEngine.Random.Range(0,value);
cnt2 = value-cnt1;
}
}

public void Add(int cnt) {
cnt2 += cnt;
}

public void Dec(int cnt) {
cnt2 -= cnt;
}
}
