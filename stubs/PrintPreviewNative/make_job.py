#!/usr/bin/env python3
"""Stand-in for the remote side of print redirection: writes a print job file in the stream layout
that 014 PrintPreview reads (on stdin, and again from the stored file when it renders anew).

    make_job.py OUT [IMAGE ...]      one page per image file (PNG, BMP, JPEG);
                                     with no image, three A4 pages drawn here, numbered 1 to 3

Layout (little-endian uint32): StreamHeader{flag, type, dataSize}. First {1, 0, n} and n bytes of
PrintRedir.PBStartStream (docName, userName, devMode). Then per page {2, 8 (image), 8 + N + P},
EMR{0xFFFF, N}, EMR{0x4455, 220} and a 220-byte DEVMODEW (N = 228), then the P bytes of the
image. A header {3, 0, 0} ends the job.
"""
import struct, sys, zlib

DM_ORIENTATION, DM_PAPERSIZE, DM_COPIES = 0x1, 0x2, 0x100


def devmode(orientation=1, paper=9):
    dm = bytearray(220)
    struct.pack_into('<hhhhI', dm, 64, 0x0401, 0, 220, 0, DM_ORIENTATION | DM_PAPERSIZE | DM_COPIES)
    struct.pack_into('<hh', dm, 76, orientation, paper)
    struct.pack_into('<h', dm, 86, 1)
    return bytes(dm)


def field(num, data):
    """A length-delimited protobuf field."""
    out, n = bytearray([num << 3 | 2]), len(data)
    while True:
        out.append((n & 0x7F) | (0x80 if n > 0x7F else 0))
        n >>= 7
        if not n:
            return bytes(out) + data


def job(pages, doc_name='Test document', user='tester'):
    start = field(1, doc_name.encode()) + field(2, user.encode()) + field(3, devmode())
    out = struct.pack('<III', 1, 0, len(start)) + start
    for page in pages:
        extra = struct.pack('<II', 0x4455, 220) + devmode()
        out += struct.pack('<III', 2, 8, 8 + len(extra) + len(page))
        out += struct.pack('<II', 0xFFFF, len(extra)) + extra + page
    return out + struct.pack('<III', 3, 0, 0)


DIGITS = {'1': '0110000100001000010001110', '2': '1111000001011101000011111',
          '3': '1111000001011100000111110'}


def page_png(number, w=420, h=594):
    """An A4-shaped page: a blue frame, a grey band and the page number in big blocks."""
    px = [[(255, 255, 255)] * w for _ in range(h)]
    for y in range(h):
        for x in range(w):
            if x < 12 or y < 12 or x >= w - 12 or y >= h - 12:
                px[y][x] = (40, 80, 200)
            elif 60 <= y < 90 and 40 <= x < w - 40:
                px[y][x] = (150, 150, 150)
    cell = 40
    for i, bit in enumerate(DIGITS[str(number)]):
        if bit == '1':
            y0, x0 = 200 + (i // 5) * cell, 110 + (i % 5) * cell
            for y in range(y0, y0 + cell):
                px[y][x0:x0 + cell] = [(0, 0, 0)] * cell
    raw = b''.join(b'\0' + bytes(c for p in row for c in p) for row in px)
    chunk = lambda t, d: struct.pack('>I', len(d)) + t + d + struct.pack('>I', zlib.crc32(t + d))
    return (b'\x89PNG\r\n\x1a\n' + chunk(b'IHDR', struct.pack('>IIBBBBB', w, h, 8, 2, 0, 0, 0))
            + chunk(b'IDAT', zlib.compress(raw)) + chunk(b'IEND', b''))


if __name__ == '__main__':
    if len(sys.argv) < 2:
        sys.exit(__doc__)
    images = [open(p, 'rb').read() for p in sys.argv[2:]] or [page_png(n) for n in (1, 2, 3)]
    with open(sys.argv[1], 'wb') as f:
        f.write(job(images))
