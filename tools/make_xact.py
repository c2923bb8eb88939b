#!/usr/bin/env python3
# Writes the silent placeholder XACT files (vguitar.xgs and the .xwb/.xsb banks) that
# AudioManager loads, in the layouts MonoGame's AudioEngine, WaveBank and SoundBank read.
# Run from the project's root: python3 tools/make_xact.py
import os, struct

OUT = os.path.join("src", "vguitar", "Content", "sound")
KINDS = ["clean", "chorus", "jazz", "jazzc", "crunch", "heavy", "tremolo", "acoustic"]
SE = ["se_select", "se_select_index", "se_open", "se_close", "se_load", "se_save"] + \
     ["se_gt_" + k for k in KINDS] + \
     ["se_metro_dr1", "se_metro_dr2", "se_metro_d1", "se_metro_d2", "se_metro_a1", "se_metro_a2"]
# cSound.note without its empty entries
NOTES = ["d1", "ds1", "e1", "f1", "fs1", "g1", "gs1", "a1", "as1", "b1"] + \
    [n + str(o) for o in (2, 3, 4) for n in ["c", "cs", "d", "ds", "e", "f", "fs", "g", "gs", "a", "as", "b"]] + \
    ["c5", "cs5", "d5", "ds5", "e5", "f5"]
RATE = 22050
SILENCE = bytes(RATE // 10 * 2)  # 0.1 s of 16-bit mono


def xgs():
    cats, vars_ = ["Global"], [("Pitch", -1200.0, 1200.0), ("Volume", 0.0, 100.0)]
    head = 77
    cat_off = head
    var_off = cat_off + 10 * len(cats)
    catnames = b"".join(c.encode() + b"\0" for c in cats)
    varnames = b"".join(v[0].encode() + b"\0" for v in vars_)
    catnames_off = var_off + 13 * len(vars_)
    varnames_off = catnames_off + len(catnames)
    h = b"XGSF" + struct.pack("<HHHIIB", 0, 42, 0, 0, 0, 3)
    h += struct.pack("<HHHHHHH", len(cats), len(vars_), 0, 0, 0, 0, 0)
    h += struct.pack("<11I", cat_off, var_off, 0, 0, 0, 0, catnames_off, varnames_off, 0, 0, 0)
    assert len(h) == head
    # category: no instance limit, no fades, 0 dB, public
    body = b"".join(struct.pack("<BHHBHBB", 0xFF, 0, 0, 0, 0, 0xB4, 2) for _ in cats)
    # cue-instance (0x04), public (0x01) variables
    body += b"".join(struct.pack("<Bfff", 0x05, 0.0, lo, hi) for _, lo, hi in vars_)
    return h + body + catnames + varnames


def xwb(name):
    # one silent PCM wave: codec 0, 1 channel, RATE, block align 2, 16 bits
    fmt = 0 | (1 << 2) | (RATE << 5) | (2 << 23) | (1 << 31)
    hdr = 4 + 4 + 4 + 5 * 8
    bankdata = struct.pack("<ii", 0, 1) + name.encode().ljust(64, b"\0") + struct.pack("<iiiii", 24, 0, 4, 0, 0)
    meta_off = hdr + len(bankdata)
    meta = struct.pack("<iIiiii", 0, fmt, 0, len(SILENCE), 0, 0)
    play_off = meta_off + len(meta)
    segs = [(hdr, len(bankdata)), (meta_off, len(meta)), (0, 0), (0, 0), (play_off, len(SILENCE))]
    h = b"WBND" + struct.pack("<ii", 46, 44) + b"".join(struct.pack("<ii", *s) for s in segs)
    return h + bankdata + meta + SILENCE


def xsb(wavebank, cues):
    head = 74
    names = b"".join(c.encode() + b"\0" for c in cues)
    wb_off = head
    cue_off = wb_off + 64
    sound_off = cue_off + 5 * len(cues)
    names_off = sound_off + 12
    h = b"SDBK" + struct.pack("<HHHIIB", 0, 43, 0, 0, 0, 1)
    h += struct.pack("<HHHHBHHH", len(cues), 0, 0, len(cues), 1, 1, len(names), 0)
    h += struct.pack("<10I", cue_off, 0, names_off, 0, 0, 0, wb_off, 0, 0, sound_off)
    assert len(h) == head
    body = wavebank.encode().ljust(64, b"\0")
    body += b"".join(struct.pack("<BI", 0, sound_off) for _ in cues)
    # simple sound: category 0, 0 dB, no pitch, track 0 of wave bank 0
    body += struct.pack("<BHBhBHHB", 0, 0, 0xB4, 0, 0, 0, 0, 0)
    return h + body + names


def write(name, data):
    with open(os.path.join(OUT, name), "wb") as f:
        f.write(data)


os.makedirs(OUT, exist_ok=True)
write("vguitar.xgs", xgs())
write("Wave BankSE.xwb", xwb("Wave BankSE"))
write("Sound BankSE.xsb", xsb("Wave BankSE", SE))
for k in KINDS:
    write("Wave Bank_%s.xwb" % k, xwb("Wave Bank_" + k))
    write("Sound Bank_%s.xsb" % k, xsb("Wave Bank_" + k, ["%s_%s" % (k, n) for n in NOTES]))
